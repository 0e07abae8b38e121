/*
 * Subclasses override AddListener and RemoveListener, which run on each enable and disable
 * respectively.
 */
using UnityEngine;

public class BaseWin : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        AddListener();
    }

    protected virtual void OnDisable()
    {
        RemoveListener();
    }

    public virtual void AddListener()
    {
    }

    public virtual void RemoveListener()
    {
    }
}
