// Stand-in for NGUI's UIRoot with a fixed-size scaling style: activeHeight is manualHeight.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }
}
