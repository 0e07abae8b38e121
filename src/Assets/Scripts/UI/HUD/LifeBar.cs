/*
 * Health bar that shows remaining life by scaling the life transform along x, clamped to 0..1. It
 * reactivates itself whenever it is updated, and HideBlood hides it.
 */
using UnityEngine;

public class LifeBar : MonoBehaviour
{
    public Transform life;
	
    public virtual void Init(int defenceType)
    {
        gameObject.SetActive(true);  
        life.localScale = Vector3.one;
    }

    public virtual void UpdateLifeBar(float lifeScale)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        
        Vector3 lifeScaleVector = life.localScale;
        // Only x changes, so a value of 0.25 shows a quarter-width bar at the original height.
        lifeScaleVector.x = Mathf.Clamp(lifeScale, 0f, 1f);
        life.localScale = lifeScaleVector;
    }

    public virtual void HideBlood()
    {
        gameObject.SetActive(false);
    }
}
