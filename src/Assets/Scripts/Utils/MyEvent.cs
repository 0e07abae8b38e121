/*
 * Declares only a parameterless void delegate type nested in a MonoBehaviour.
 */
using UnityEngine;
public class MyEvent : MonoBehaviour
{
    public delegate void MyEventHandler();
}
