// Stand-in for NGUI's UIWidget: keeps color, alpha, depth and size; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }
}
