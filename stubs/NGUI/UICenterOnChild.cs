// Stand-in for NGUI's UICenterOnChild: holds the callback run when a child is centered.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
}
