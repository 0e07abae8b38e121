// Stand-in for NGUI's UILabel: keeps its text and gradient colors.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}
