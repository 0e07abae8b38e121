// Stand-in for NGUI's UIRect: base of widgets and panels (alpha, cached object and transform).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }
}
