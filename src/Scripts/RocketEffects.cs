/*
 * Bullet whose flip sets only the sign of x scale: positive when flipped, negative otherwise,
 * keeping the magnitude.
 */
using UnityEngine;

public class RocketEffects : Bullet 
{
	public override void SetFlipped(bool flipped)
	{
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (flipped ? 1 : -1);
		transform.localScale = scale;
	}
}
