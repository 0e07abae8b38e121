// Stand-in for NGUI's NGUITools: component helpers, the UI camera for a layer, and the sound volume (PlayerPrefs "Sound").
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { if (soundVolume != value) PlayerPrefs.SetFloat("Sound", value); }
	}

	public static AudioSource PlaySound(AudioClip clip)
	{
		return null;
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		foreach (UICamera uc in Object.FindObjectsOfType<UICamera>())
			if (uc.enabled && uc.gameObject.layer == layer)
				return uc.GetComponent<Camera>();
		return Camera.main;
	}
}
