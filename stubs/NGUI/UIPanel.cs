// Stand-in for NGUI's UIPanel: keeps depth, sorting order and alpha.
public class UIPanel : UIRect
{
	public int depth;
	public int sortingOrder;
	float mAlpha = 1f;

	/// <summary>
	/// The value is stored unclamped here, while NGUI's UIPanel clamps alpha to 0..1.
	/// </summary>
	public override float alpha { get { return mAlpha; } set { mAlpha = value; } }
}
