/*
 * Handles one mech icon in a horizontal strip, with the same layout, selection, scrolling and
 * prompt behaviour as the hero icon. InitData picks the quality background and instantiates the
 * HeadPrefab directly rather than borrowing it from the pool. It places the icon at 120 units per
 * id and applies the state. SetCharacterState only toggles the badges and applies no tint. OnClick
 * passes the id to PanelMechControler.
 */
using UnityEngine;

public class MechIconScript : MonoBehaviour
{
    /// <summary>
    /// The values match the numbers of UNLOCK, NO_EQUIP and EQUIP on the hero icon. There is no
    /// member for 0, so the property starts outside the enum.
    /// </summary>
    public enum CHARACTER_STATE
    {
        UNLOCK = 2,
        NO_EQUIP = 3,
        EQUIP = 4
    }
    public GameObject m_Select;
    private int m_id;
    public CHARACTER_STATE m_characterflag { get; set; }
    public Transform m_Character_Head;
    public GameObject m_Equip;
    public GameObject m_Lock;
    public GameObject m_Prompt;
    Transform Head;
    private MechData m_characterData;

    public UI2DSprite m_Bg;
    public Sprite[] m_bgSprites;
    public Sprite m_bgSprite;
    public Sprite m_selectSprite;
    public void InitData(int id, MechData characterData, CHARACTER_STATE characterflag)
    {
        m_characterData = characterData;
        m_id = id;
        // Quality counts from 1, as in the hero icon; out-of-range values throw.
        m_bgSprite = m_bgSprites[m_characterData.Quality - 1];
        ShowSelect(false);
        // Destroys the previous head before a fresh copy is instantiated, so repeated InitData
        // calls do not stack heads.
        m_Character_Head.DestroyAllChild();
        Head = null;
        if (m_characterData.HeadPrefab != null)
        {
            Head = (GameObject.Instantiate(m_characterData.HeadPrefab) as GameObject).transform;
            m_Character_Head.AttachChild(Head, true);
            foreach (UI2DSprite r in Head.GetComponentsInChildren<UI2DSprite>())
            {
                r.depth += 2;
            }
        }
        this.transform.localPosition = new Vector3(120 * id, 0, 0);
        SetCharacterState(characterflag);
    }

    public void SetCharacterState(CHARACTER_STATE characterflag)
    {
        m_Equip.SetActive(characterflag == CHARACTER_STATE.EQUIP);
        // The lock badge is tied to the UNLOCK value, and the equip badge to EQUIP.
        m_Lock.SetActive(characterflag == CHARACTER_STATE.UNLOCK);
        m_characterflag = characterflag;
    }
    public void ShowSelect(bool flag)
    {
        if (flag)
        {
            if (!m_Bg.sprite2D.Equals(m_selectSprite))
            {
                m_Bg.sprite2D = m_selectSprite;
            }
            // Scrolling happens only on selection; deselecting just restores the quality
            // background.
            ScrollToThis();
        }
        else
        {
            if (!m_Bg.sprite2D.Equals(m_bgSprite))
            {
                m_Bg.sprite2D = m_bgSprite;
            }
        }
    }

    public void OnClick()
    {
        PanelMechControler.m_pIns.ScrollByID(m_id);
    }

    //将物体设置在最中间;
    void ScrollToThis()
    {
        // Same thresholds as the hero icon: past 300 the target is max(-830, -188 - 108 * id), so
        // id 5 gives -728.
        if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x > 300)
        {
            UIPanel p = transform.parent.parent.GetComponent<UIPanel>();
            if (p != null)
            {
                UIScrollView sw = p.GetComponent<UIScrollView>();
                Vector3 co = -p.cachedTransform.InverseTransformPoint(transform.position);
                if (!sw.canMoveHorizontally) co.x = p.cachedTransform.localPosition.x;
                if (!sw.canMoveVertically) co.y = p.cachedTransform.localPosition.y;
                co.x = Mathf.Max(-830, -188 - 108 * m_id);
                SpringPanel.Begin(p.cachedGameObject, co, 6.0f);
            }
        }
        else if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x < -275)
        {
            UIPanel p = transform.parent.parent.GetComponent<UIPanel>();
            if (p != null)
            {
                UIScrollView sw = p.GetComponent<UIScrollView>();
                Vector3 co = -p.cachedTransform.InverseTransformPoint(transform.position);
                if (!sw.canMoveHorizontally) co.x = p.cachedTransform.localPosition.x;
                if (!sw.canMoveVertically) co.y = p.cachedTransform.localPosition.y;
                co.x = Mathf.Min(-188, -188 - 108 * (m_id - 4));
                SpringPanel.Begin(p.cachedGameObject, co, 6.0f);
            }
        }
    }
    /// <summary>
    /// 设置是否提醒可以升级
    /// </summary>
    /// <param name="promptFlag"></param>
    public void SetPrompt(bool promptFlag)
    {
        // Checks activeSelf so that SetActive is called only on a change.
        if (promptFlag)
        {
            if (!m_Prompt.activeSelf)
            {
                m_Prompt.SetActive(true);
            }
        }
        else
        {
            if (m_Prompt.activeSelf)
            {
                m_Prompt.SetActive(false);
            }

        }
    }
}
