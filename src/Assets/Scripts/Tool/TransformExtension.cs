/*
 * Extension helpers on Unity transforms: show one child (by index, random pick or name) and hide
 * the rest, show all children, set one world-position axis, reparent while keeping the local pose,
 * set a layer through a hierarchy, and destroy all children.
 */
using UnityEngine;

public static class TransformExtension  
{
	/// 设置子对象active状态
	public static Transform SetChildActive(this Transform t, int index = -1)
	{
		// Index -1 (the default) or any out-of-range index hides every child and returns null.
		Transform currChild = null;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			if (i == index)
			{
				child.SetActive(true);
				currChild = child.transform;
			}
			else
			{
				child.SetActive(false);
			}
		}

		return currChild;
	}

	public static Transform RandomOneChildActive(this Transform t)
	{
		if (t == null)
		{
			return null;
		}

		// Integer Random.Range excludes the upper bound, so the index is a real child; with no
		// children, null is returned.
		return SetChildActive(t, Random.Range(0, t.childCount));
	}

	/// 设置子对象active状态
	public static Transform SetChildActive(this Transform t, string childName)
	{
		Transform currChild = null;
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			// If several children share the name, all of them are shown and the last one is
			// returned.
			if (child.name.Equals(childName))
			{
				child.SetActive(true);
				currChild = child.transform;
			}
			else
			{
				child.SetActive(false);
			}
		}
		
		return currChild;
	}

	public static void SetAllChildActive(this Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			child.SetActive(true);
		}
	}

	public static void SetX(this Transform t, float x)
	{
		t.position = new Vector3(x, t.position.y, t.position.z);
	}

	public static void SetY(this Transform t, float y)
	{
		t.position = new Vector3(t.position.x, y, t.position.z);
	}

	/// <summary>
	/// 需要挂载的子物体
	/// </summary>
	public static void AttachChild(this Transform t, Transform child, bool changeLayer=false)
	{
		// Assigning parent keeps the world pose, so the local values are saved first and reapplied
		// relative to the new parent.
		Vector3 position = child.localPosition;
		Quaternion rotation = child.localRotation;
		Vector3 scale = child.localScale;
		child.parent = t;
		child.localPosition = position;
		child.localRotation = rotation;
		child.localScale = scale;
		if (changeLayer) {
			ChangeLayer(child, t.gameObject.layer);
		}
	}

	public static void ChangeLayer(this Transform t, int layer)
	{
		t.gameObject.layer = layer;
		for(int i = 0; i < t.childCount; i++)
		{
			ChangeLayer(t.GetChild(i), layer);
		}
	}

	public static void DestroyAllChild(this Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			// Destroy is deferred to the end of the frame, so childCount stays fixed during the
			// loop and every child is reached.
			Object.Destroy(t.GetChild(i).gameObject);
		}
	}
}
