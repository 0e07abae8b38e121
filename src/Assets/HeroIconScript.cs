/*
 * Drives one hero icon in a horizontal strip of icons. InitData binds a HeroData, picks the
 * background for its quality, replaces the head with a pooled copy, places the icon at 120 units
 * per id and then applies the lock or equip state. SetCharacterState dims or restores the head
 * sprites and toggles the equip and lock badges. ShowSelect swaps between the quality background
 * and the selection sprite, and when selecting it springs the parent scroll panel. OnClick passes
 * the id to PanelHeroControler, and SetPrompt toggles the upgrade hint.
 */
using UnityEngine;

public class HeroIconScript : MonoBehaviour
{
    public enum CHARACTER_STATE
    { 
        LOCK = 1,
        UNLOCK = 2,
        NO_EQUIP = 3,
        EQUIP = 4
    }
    /// <summary>
    /// Strip index, used both for the icon's x position and for the scroll target in ScrollToThis.
    /// </summary>
    private int m_id;
    public CHARACTER_STATE  m_characterflag{get;set;}
    public Transform m_Character_Head;
    public GameObject m_Equip;
    public GameObject m_Lock;
    public GameObject m_Prompt;

    Transform Head;
    private HeroData m_characterData;
    public UI2DSprite m_Bg;
    public Sprite[] m_bgSprites;
    public Sprite m_bgSprite;
    public Sprite m_selectSprite;

    public void InitData(int id, HeroData characterData, CHARACTER_STATE characterflag)
    {

        m_characterData = characterData;
        m_id = id;
        // Quality counts from 1, so Quality 1 reads m_bgSprites[0]; a Quality of 0 or one past the
        // array length throws.
        m_bgSprite = m_bgSprites[m_characterData.Quality - 1];
        // Must run after m_bgSprite is set, because the unselected branch of ShowSelect reads it.
        ShowSelect(false);
        m_Character_Head.DestroyAllChild();
        // Cleared so that SetCharacterState skips tinting when the data has no head prefab path.
        Head = null;
        if (!string.IsNullOrEmpty(m_characterData.PrefabHeadPath))
        {
            Head = PoolManager.Instance.BorrowResource(m_characterData.PrefabHeadPath).transform;
            m_Character_Head.AttachChild(Head, true);
            foreach (UI2DSprite r in Head.GetComponentsInChildren<UI2DSprite>())
            {
                // Raises each head sprite's depth by two, which moves its draw order relative to
                // the icon's other widgets.
                r.depth += 2;
            }
        }
		// For example, id 3 gives x = 360.
		this.transform.localPosition = new Vector3(120 * id, 0, 0);
        SetCharacterState(characterflag);

    }
    
    public void SetCharacterState(CHARACTER_STATE characterflag)
    { 
        
        // A locked head is tinted to 27% grey while alpha stays at 1.
        if (characterflag == CHARACTER_STATE.LOCK && Head != null)
        {
            foreach (UI2DSprite r in Head.GetComponentsInChildren<UI2DSprite>())
            {
                r.color = new Color(0.27f, 0.27f, 0.27f, 1.0f);
            }    
        }
        // Compares the stored previous state with the new one, so white is restored only when
        // leaving LOCK. The property starts at 0, which is no enum member, so this branch never
        // runs on the first InitData.
        if (m_characterflag == CHARACTER_STATE.LOCK && (characterflag != CHARACTER_STATE.LOCK) && Head != null)
        {
            foreach (UI2DSprite r in Head.GetComponentsInChildren<UI2DSprite>())
            {
                r.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }    
        }
        m_Equip.SetActive(characterflag == CHARACTER_STATE.EQUIP);
        m_Lock.SetActive(characterflag == CHARACTER_STATE.LOCK);
        // Stored last so the check above still sees the previous state.
        m_characterflag = characterflag;
    }

    public void ShowSelect(bool flag)
    {
        if (flag)
        {
            // Only assigns when the sprite actually differs.
            if(!m_Bg.sprite2D.Equals(m_selectSprite))
            {
                m_Bg.sprite2D = m_selectSprite;
            }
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
        PanelHeroControler.m_pIns.ScrollByID(m_id);
    }

    //将物体设置在最中间;
    void ScrollToThis()
    {
        // The panel offset plus the icon's local x gives the icon's x inside the view. Past 300,
        // the target is max(-830, -188 - 108 * id): id 4 gives -620, and id 7 gives -944, which is
        // clamped to -830.
        if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x > 300)
        {
            UIPanel p = transform.parent.parent.GetComponent<UIPanel>();
            if (p != null)
            {
                UIScrollView sw = p.GetComponent<UIScrollView>();
                Vector3 co = -p.cachedTransform.InverseTransformPoint(transform.position);
                // The vertical centering offset from co survives, but x is overwritten below in
                // both branches.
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
