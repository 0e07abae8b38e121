// Stand-in for NGUI's SpringPanel: springs its panel's local position to a target, in real time.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		float delta = Mathf.Min(RealTime.deltaTime, 1f);
		int ms = (int)Math.Round(delta * 1000f);
		float t = 0f;
		for (int i = 0; i < ms; ++i) t = Mathf.Lerp(t, 1f, 0.001f * strength);
		// This stub moves localPosition only; NGUI's SpringPanel also shifts its panel's
		// clipOffset by the step.
		Vector3 after = transform.localPosition + (target - transform.localPosition) * t;
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.AddMissingComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
