/*
 * Moves the camera each frame so the target sits at viewport point p, which is mid-width and 30%
 * up. The camera position is clamped to rangeX and rangeY, and the move is eased with SmoothDamp.
 * Init sets the target and can snap there at once without easing. Following stops while the
 * CameraShakeZoom on the same object reports IsPlaying, so the shake and zoom code owns the camera
 * position while it runs.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFollower : MonoBehaviour {

    public Transform target;
    public Vector3 p;
    public Vector2 rangeX;
    public Vector2 rangeY;
    public float dampTime = 0.3f;

    private CameraShakeZoom _cameraShakeZoom;
    private Vector3 _velocity = Vector3.zero;

    /// <summary>
    /// Looked up once and cached on first use.
    /// </summary>
    CameraShakeZoom cameraShakeZoom
    {
        get
        {
            if(_cameraShakeZoom == null)
            {
                _cameraShakeZoom = transform.GetComponent<CameraShakeZoom>();
            }
            return _cameraShakeZoom;
        }
    }

    /// <summary>
    /// Start and Init both reset p and rangeY, overwriting values set in the inspector; rangeX is
    /// left as set.
    /// </summary>
    public void Init(Transform _target, bool now = false)
    {
        p = new Vector3(0.5f, 0.3f);
        rangeY = new Vector2(0f, 0.4f);
        target = _target;
        if(now)
        {
            // The delta is the gap between the target and the world point under p. Adding it to
            // the camera position moves that point onto the target. For example, a target 2 units
            // right of that point moves the camera 2 right, before clamping.
            Vector3 delta = target.position - camera.ViewportToWorldPoint(p);
            Vector3 destination = transform.position + delta;

            destination.x = Mathf.Clamp(destination.x, rangeX.x, rangeX.y);
            destination.y = Mathf.Clamp(destination.y, rangeY.x, rangeY.y);
            // Z is kept so the camera never moves along its viewing axis.
            destination.z = transform.position.z;
            transform.position = destination;
        }
    }

	void Start () {
        p = new Vector3(0.5f, 0.3f);
        rangeY = new Vector2(0f, 0.4f);
	}

    void Update()
    {
        // 打击击飞镇屏时取消跟随
        if (cameraShakeZoom.IsPlaying)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        Vector3 delta = target.position - camera.ViewportToWorldPoint(p);
        Vector3 destination = transform.position + delta;

        destination.x = Mathf.Clamp(destination.x, rangeX.x, rangeX.y);
        destination.y = Mathf.Clamp(destination.y, rangeY.x, rangeY.y);
        destination.z = transform.position.z;
        // _velocity carries over between frames, which SmoothDamp needs for a smooth approach over
        // roughly dampTime seconds.
        transform.position = Vector3.SmoothDamp(transform.position, destination, ref _velocity, dampTime);
    }

}
