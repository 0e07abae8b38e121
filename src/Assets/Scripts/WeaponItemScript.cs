/*
 * Drives one row of the weapon list. InitData stores the row index and weapon data, picks the
 * background by quality, shows the lock for the given state, places an icon copy and stacks rows
 * 88 units apart. A click reports the index to PanelWeaponControler, replays the scale tween and,
 * for an affordable weapon with no real-money cost, adds it to the saved WeaponBuyPrompted list.
 * ScrollToThis springs the parent scroll panel toward the row and then clicks it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class WeaponItemScript : MonoBehaviour
{
	public GameObject m_Lock;
	public GameObject m_Weapon;
	public  UI2DSprite m_Bg;
    public Sprite[] m_bgSprites;
    private Sprite m_bgSprite;
	public Sprite m_akSprite;
	public Sprite m_selectSprite;
	
	private int m_id;
	
	public WEAPON_STATE m_weaponflag { get; set; }

    private WeaponData m_WeaponData;

    public void InitData(int id, WeaponData weaponData, WEAPON_STATE weaponflag)
    {
		m_id = id;
		m_WeaponData = weaponData;

        // Quality is 1-based here: quality 1 uses m_bgSprites[0].
        m_bgSprite = m_bgSprites[m_WeaponData.Quality - 1];
		SetWeaponState(weaponflag);

        ShowSelect(false);
        //*************** 武器显示
        if (m_WeaponData.IconPrefab != null)
        {
            m_Weapon.transform.DestroyAllChild();
            GameObject WeaponObj = GameObject.Instantiate(m_WeaponData.IconPrefab) as GameObject;
            Transform trans = WeaponObj.transform;
            m_Weapon.transform.AttachChild(trans);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = ( Vector3.one )/2.1f;
            WeaponObj.SetActive(true);
        }
        // Rows stack downward by index, e.g. id 3 sits at y -264.
        this.transform.localPosition = new Vector3(0f,-88f*id,0f);
        _tweenScale.enabled = false;
    }
	
	/// <summary>
	/// Only LOCK_BUY shows the lock; the other three states hide it.
	/// </summary>
	public void SetWeaponState(WEAPON_STATE weaponflag)
	{
		switch(weaponflag)
		{
		  case WEAPON_STATE.LOCK_BUY:
            ShowLock(true);
			break;
          case WEAPON_STATE.UNLOCK_BUY:
            ShowLock(false);
			break;
          case WEAPON_STATE.NO_EQUIP:
            ShowLock(false);
			break;
          case WEAPON_STATE.EQUIP:
              ShowLock(false);
			break;
		}
		
		m_weaponflag = weaponflag;
	}
	
	public void ShowSelect(bool show)
	{
		if(show)
		{
            if (!m_Bg.sprite2D.Equals(m_selectSprite))
				m_Bg.sprite2D = m_selectSprite;
		}
		else
		{
            // Unselected weapons whose original id is 7 use m_akSprite instead of the quality
            // background; selection overrides both.
            if(Util.GetOriginalID(m_WeaponData.Id) == 7)
            {
                if (!m_Bg.sprite2D.Equals(m_akSprite))
                    m_Bg.sprite2D = m_akSprite;
            }
            else
            {
                if (!m_Bg.sprite2D.Equals(m_bgSprite))
                    m_Bg.sprite2D = m_bgSprite;
            }
            
		}
	}
	
	public void ShowLock(bool flag)
	{
		m_Lock.SetActive(flag);
	}
	
	public void OnClick()
	{
		PanelWeaponControler.m_pIns.ItemOnClick(m_id);
        _tweenScale.ResetToBeginning();
        _tweenScale.enabled = true;

        List<int> prompt = Util.GetWeaponBuyPrompt();
        PriceItem po = Util.GetWeaponPrice(m_WeaponData);
        // Each id is added once, then the list is saved and the gold display refreshed.
        if (po.Money<=0 && Util.CanBuy(po.GoldSize, po.GemSize))
        {
            if (!prompt.Contains(m_WeaponData.Id))
            {
                prompt.Add(m_WeaponData.Id);
                GameRunningData.Save("WeaponBuyPrompted", prompt);
                GameUIControler.m_pIns.RefreshGoldAndGem();
            }
        }
	}

    public TweenScale _tweenScale;
    public void ScrollToThis()
    {
        UIPanel panel = this.transform.parent.parent.GetComponent<UIPanel>();
        if (panel!=null)
        {
            UIScrollView sv = panel.GetComponent<UIScrollView>();
            // The negated row position in panel space moves the panel so the row lands at the
            // panel origin; axes that can't scroll keep the current panel position.
            Vector3 constraint = -panel.cachedTransform.InverseTransformPoint(transform.position);
            if (!sv.canMoveHorizontally)
            {
                constraint.x = panel.cachedTransform.localPosition.x;
            }
            if (!sv.canMoveVertically)
            {
                constraint.y = panel.cachedTransform.localPosition.y;
            }
            // The target y is clamped to 83..1621, e.g. a computed 40 becomes 83.
            if(constraint.y<83)
            {
                constraint.y = 83;
            }
            if (constraint.y > 1621)
            {
                constraint.y = 1621;
            }
            SpringPanel.Begin(panel.cachedGameObject, constraint, 6f);
        }
        OnClick();
    }

    public void SetPrompt(bool promptFlag)
    {
    }

    /// <summary>
    /// Values run 1 to 4; SetWeaponState stores whichever one it receives.
    /// </summary>
    public enum WEAPON_STATE
    {
		LOCK_BUY=1,
		UNLOCK_BUY=2,
		NO_EQUIP=3,
		EQUIP=4,
	}
}
