/*
 * Pages through up to three gift panels: 1 shows items, 2 shows a character offer built from gift
 * data 15, and 3 shows another panel. Each change activates the matching child under GiftRoot and
 * Tips, then passes it to GiftUIControl to fill. The left and right buttons step currZoneID and
 * show or hide themselves against MaxZone. When the character in gift 15 has already been bought,
 * page 2 lowers MaxZone to 2 and moves on past that page in the direction of travel.
 */
using UnityEngine;
using System;

public class GiftUIControler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the object then deactivates itself, so Start and OnEnable only run once
    /// something activates it again.
    /// </summary>
    public static GiftUIControler m_pIns;
    public int currZoneID;
    public Transform GiftRoot;
    public Transform ChaoZhiRoot;
    public Transform Tips;
    /// <summary>
    /// Highest page index the right button may reach; starts at 3 and drops to 2 once the character
    /// offer is hidden.
    /// </summary>
    int MaxZone;
    public GameObject leftButton;
    public GameObject rightButton;

    void Awake()
    {
        m_pIns = this;
        currZoneID = -1;
        MaxZone = 3;
        gameObject.SetActive(false);
    }
	void Start ()
    {
        currZoneID = 1;
        LeftRightRefresh();
        InitLevelData(currZoneID);
	}
    void OnEnable()
    {
        Refresh();
    }
	
    public void Refresh()
    {
        InitLevelData(currZoneID);
    }

    public void InitLevelData(int ZoneId, bool leftFlag = true)
    {
        // Activates the child named after the page number, for example "2", under GiftRoot and
        // returns it for filling.
        Transform currTransform = GiftRoot.SetChildActive(ZoneId.ToString());
       
        Tips.SetChildActive(ZoneId.ToString());
        switch (ZoneId)
        {
            case 1:
                GiftUIControl.Instance.ShowDAOJV(currTransform);
                break;
            case 2://角色
                GiftData giftData = DataManager.GiftDatas.GetObject(15);
                // Gift2ExtraData is checked against CharactersBuyFlag; if found, the character
                // page is skipped.
                if (GameRunningData.Instance.CharactersBuyFlag.Contains(giftData.Gift2ExtraData))
                {
                    //屏蔽角色
                    MaxZone = 2;
                    // Continues past page 2 in the travel direction: from 3 going left it goes to
                    // 1, and from 1 going right it goes to 3.
                    if (leftFlag)
                    {
                        LeftOnClick();
                    }
                    else
                    {
                        RightOnClick();
                    }
                    return;
                }
                // Refresh is passed as a callback, so that the current page is rebuilt when
                // GiftUIControl calls it.
                GiftUIControl.Instance.ShowJUESE(DataManager.GiftDatas.GetObject(15),
                    currTransform, () => { Refresh(); });
                break;
            case 3:
                GiftUIControl.Instance.ShowSHUJIA(currTransform);
                break;
        }
    }

    /// <summary>
    /// Steps one page left with a floor of 1, then updates the buttons before building the page.
    /// </summary>
    public void LeftOnClick()
    {
        currZoneID--;
        if (currZoneID < 1)
        {
            currZoneID = 1;
        }
        LeftRightRefresh();
        InitLevelData(currZoneID);
    }
    /// <summary>
    /// Steps one page right and passes leftFlag false, so a skipped page 2 continues rightward.
    /// </summary>
    public void RightOnClick()
    {
        currZoneID++;
        LeftRightRefresh();
        InitLevelData(currZoneID, false);
    }

    /// <summary>
    /// Right button shows only below MaxZone, and the left button only above page 1.
    /// </summary>
    void LeftRightRefresh()
    {
        rightButton.SetActive(currZoneID < MaxZone);
        leftButton.SetActive(currZoneID > 1);
    }
}
