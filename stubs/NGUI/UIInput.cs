// Stand-in for NGUI's UIInput: keeps the typed value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
}
