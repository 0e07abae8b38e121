// Stand-in for NGUI's UICamera: delivers a press, release and click to an object as NGUI's event system does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		/// <summary>
		/// Only a position here. NGUI's MouseOrTouch also carries delta, press and drag data.
		/// </summary>
		public Vector2 pos;
	}

	public static MouseOrTouch currentTouch;

	public static void Tap(GameObject go)
	{
		Press(go, true);
		Press(go, false);
		currentTouch = TouchOn(go);
		Notify(go, "OnClick", null);
		currentTouch = null;
	}

	public static void Press(GameObject go, bool pressed)
	{
		currentTouch = TouchOn(go);
		Notify(go, "OnPress", pressed);
		currentTouch = null;
	}

	static MouseOrTouch TouchOn(GameObject go)
	{
		MouseOrTouch touch = new MouseOrTouch();
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam != null) touch.pos = cam.WorldToScreenPoint(go.transform.position);
		return touch;
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
