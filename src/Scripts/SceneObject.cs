/*
 * Base for scene objects: Awake records the original local scale, and every Update ties depth to
 * height by setting z from y.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneObject : MonoBehaviour 
{
	[HideInInspector]public Vector3 defaultlocalScale;	//记录最原始的localscale（方便在小车车厢子弹可以正确显示方向）

	public Dictionary<string, GameObject> _ExtraPrefab; //具体Prefab中间引用

	protected virtual void Awake()
	{
		defaultlocalScale = transform.localScale;
	}

	protected virtual void Update () 
	{
		Vector3 p = this.transform.position;
		// e.g. y -2 gives z -2000 and y 1 gives z 1000, so depth order follows vertical position.
		p.z = p.y * 1000;

		transform.position = p;
	}
}
