/*
 * Keeps one background object alive across scene loads and, at start, picks which side bars to
 * show from the screen's height-to-width ratio.
 */
using UnityEngine;

public class CameraBG : MonoBehaviour 
{
    private static CameraBG m_pIns = null;
    public static CameraBG sharedInstance
    {
        get
        {
            return m_pIns;
        }
    }
    public GameObject top;
    public GameObject left;

    void Awake()
    {

        // The first instance becomes the shared one; a later duplicate destroys its own game
        // object.
        if (m_pIns != null)
        {
            if (m_pIns == this)
            {
                return;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            m_pIns = this;
        }
        DontDestroyOnLoad(this);
    }


	// Use this for initialization
	void Start () 
    {
        float height = Screen.height;
        float width = Screen.width;
        // For example, 768/1024 = 0.75 shows the top bars, and 1080/2340 ≈ 0.46 shows the left
        // bars. 1080/1920 = 0.5625 falls between the limits, so both bars and this object are
        // turned off.
        if ((height / width) > 0.61f)
        {
            top.SetActive(true);
            left.SetActive(false);
        }
        else if ((height / width) < 0.56f)
        {
            top.SetActive(false);
            left.SetActive(true);
        }
        else
        {
            top.SetActive(false);
            left.SetActive(false);
            this.gameObject.SetActive(false);
        }
	}
}
