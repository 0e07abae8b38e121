// Stand-in for NGUI's UI2DSprite: keeps its sprite and fill amount; nextSprite is swapped in on the next update.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
	public Sprite nextSprite;
	public float fillAmount = 1f;

	void Update()
	{
		if (nextSprite != null)
		{
			if (nextSprite != sprite2D) sprite2D = nextSprite;
			nextSprite = null;
		}
	}
}
