/*
 * Builds one entry for a group of levels that Util.GetTJLType puts in the same type. Init scans
 * every level of that type and counts those whose OpenLevel is reached as degree. It keeps the
 * highest-Id open one as the level to launch. The entry is locked when none is open. The children
 * of the activated type node, matched by name, then show lock or unlock, the remaining-count text,
 * the count badge and up to three stars. A click either offers a paid reset when no count remains,
 * or passes the level Id and degree to the TJL quest UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class StreetItem_TJL : MonoBehaviour
{
    public LevelData m_LevelData;

    public int TJLType;

    private bool locked;
    private Transform typeRoot;
    private int degree;

    public void Init(int type)
    {
        degree = 0;
        TJLType = type;
        // SetChildActive returns the child it activated, and the loop below searches that child's
        // own children.
        typeRoot = transform.FindChild("Type").SetChildActive(TJLType.ToString());

        List<LevelData> levelDatas = new List<LevelData>();
        foreach (LevelData d in DataManager.Levels.Objects)
        {
            if (Util.GetTJLType(d.Id) == TJLType)
            {
                levelDatas.Add(d);
            }
        }

        // Example: levels 101, 102 and 103 open at 5, 10 and 20. With CurrLevel 12, degree becomes
        // 2 and m_LevelData becomes level 102.
        foreach (LevelData d in levelDatas)
        {
            if (d.OpenLevel > GameRunningData.Instance.CurrLevel)
            {
                continue;
            }
            degree++;
            if (m_LevelData == null || m_LevelData.Id < d.Id)
            {
                m_LevelData = d;
            }
        }

        if (degree == 0)
        {
            locked = true;
        }

        for (int i = 0; i < typeRoot.childCount; i++)
        {
            GameObject child = typeRoot.GetChild(i).gameObject;
            if (child.name.Equals("Lock"))
            {
                child.SetActive(locked);
            }
            else if (child.name.Equals("Unlock"))
            {
                child.SetActive(!locked);
                if (!locked)
                {
                    UIButton UIB = null;
                    UIB = child.GetComponent<UIButton>();
                    EventDelegate ed = new EventDelegate(this, "Invoke_ChooseLevel");
                    EventDelegate.Add(UIB.onClick, ed);
                }
            }
            else if (child.name.Equals("Count"))
            {
                child.SetActive(!locked);
                if (!locked)
                {
                    int count = Util.GetTJLTypeCount(type);
                    // With no count left, the label shows a fixed reset text. Otherwise it shows
                    // the current and default counts through GlobalText.TJLCountTips.
                    string c = count == 0 ? "重置副本" : string.Format(GlobalText.TJLCountTips, Util.GetTJLTypeCount(type), Util.GetTJLTypeDefaultCount(type));
                    child.GetComponent<UILabel>().text = c;
                }
            }
            else if (child.name.Equals("Point"))
            {
                child.SetActive(!locked);
                // This second call overrides the first, so the badge appears only when unlocked
                // and at least one count remains.
                child.SetActive(!locked && Util.GetTJLTypeCount(type) > 0);
                if (child.activeSelf)
                {
                    child.GetComponent<UILabel>().text = Util.GetTJLTypeCount(type).ToString();
                }
            }
            else if (child.name.Equals("ScoreIcons"))
            {                
                for (int j = 0; j < child.transform.childCount; j++)
                {
                    Transform t = child.transform.GetChild(j);
                    if (t.name.Equals("Star1light"))
                    {
                        // Stars follow degree: 1 lights one star, and 3 or more light all three.
                        t.gameObject.SetActive(degree > 0);
                    }
                    else if (t.name.Equals("Star2light"))
                    {
                        t.gameObject.SetActive(degree > 1);
                    }
                    else if (t.name.Equals("Star3light"))
                    {
                        t.gameObject.SetActive(degree > 2);
                    }
                }
            }
        }
    }

    public void Invoke_ChooseLevel()
    {
        if (locked)
        {
            return;
        }

        if (m_LevelData == null)
        {
            Init(TJLType);
        }

        // With no count left, the click opens a reset offer instead of the level. The gift shown
        // depends on the stored reset value: 0 picks gift 5, 1 picks 22 and anything else picks
        // 23.
        if (Util.GetTJLTypeCount(TJLType) <= 0)
        {
            GiftData data = new GiftData();
            if (GameRunningData.GetTJLResetData(TJLType) == 0)
            {
                data = DataManager.GiftDatas.GetObject(5);
            }
            else if (GameRunningData.GetTJLResetData(TJLType) == 1)
            {
                data = DataManager.GiftDatas.GetObject(22);
            }
            else
            {
                data = DataManager.GiftDatas.GetObject(23);
            }

            GiftUIControl.Instance.ShowFUB(data, TJLType, () => {
                ResetTJLSuccessCallback();
            });
            return;
        }
        GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(m_LevelData.Id, degree);
    }

    void ResetTJLSuccessCallback()
    {
        MapUIControler.m_pIns.InitLevelData(MapUIControler.m_pIns.currZoneID);
        GameRunningData.SaveTJLResetData(TJLType, 1);
    }
}
