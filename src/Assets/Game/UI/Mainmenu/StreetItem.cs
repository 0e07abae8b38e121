/*
 * Builds one main-line level entry in a menu list. Init looks up the level record and locks the
 * entry if its Id is past the next playable level or past the saved "TaskLevel" value. It then
 * toggles child markers for quest type, score grade, pass/new flags, street index, tips and lock,
 * and hooks the child button to Invoke_ChooseLevel. Init must run before any click, since it sets
 * locked and registers the handler. A click on a locked entry shows a tip; otherwise the level
 * data goes to the quest UI controller.
 */
using UnityEngine;

public class StreetItem : MonoBehaviour {

    public LevelData m_LevelData;
    public GameObject passFlag;
    public GameObject LockFlag;
    public GameObject newFlag;
    public Transform indexRoot;
    public Transform scoreIcons;
    public UILabel levelTips;
    public int LevelID;

    private bool locked;

    static string[] SCORE_NAMES = new string[]{"C", "B", "A", "S"};

    public void Init(int _LevelID)
    {
        locked = false;
        LevelID = _LevelID;
        m_LevelData = DataManager.Levels.GetObject(LevelID);

        // The saved value defaults to the next playable level. Example: CurrLevel 4 and TaskLevel
        // 3 lock level 4, because 4 > 3 even though 4 is not above 5.
        int currEndlessLv = GameRunningData.LoadData("TaskLevel", GameRunningData.Instance.CurrLevel + 1);
        if (m_LevelData.Id > GameRunningData.Instance.CurrLevel + 1 ||
            m_LevelData.Id > currEndlessLv)
        {
            locked = true;
        }
        
        gameObject.SetActive(true);

        UIButton UIB = null;
        UIB = GetComponentInChildren<UIButton>();

        string questType = m_LevelData.QuestObjectiveType;
        if (m_LevelData.IsMechLevel)
        {
            questType = "Mech";
        }
        transform.FindChild("Type").SetChildActive(questType);

        int score;
        // The stored score is used directly as an index into SCORE_NAMES, so it must be 0 to 3 (C
        // to S). Locked or unscored levels show no grade.
        if (GameRunningData.Instance.LevelScore.TryGetValue(LevelID, out score) && !locked)
        {
            scoreIcons.SetChildActive(SCORE_NAMES[score]);
        } else {
            scoreIcons.SetChildActive(string.Empty);
        }

        int nextLevel = GameRunningData.Instance.CurrLevel + 1;
        if (questType.Equals("Boss"))
        {
            passFlag.SetActive(false);
        }
        else
        {
            // Boss levels never show the pass flag. Other entries show it unless they are the next
            // playable, unlocked level.
            passFlag.SetActive(LevelID != nextLevel || locked);
        }
        newFlag.SetActive(LevelID == nextLevel && !locked);
        
        if (indexRoot != null)
        {
            indexRoot.gameObject.SetActive(!questType.Equals("Boss"));
            indexRoot.SetChildActive(m_LevelData.StreetIndex.ToString());
        }

        // The tips label is shown only on locked levels that have tip text.
        levelTips.gameObject.SetActive(locked && !string.IsNullOrEmpty(m_LevelData.LevelTips));
        levelTips.text = m_LevelData.LevelTips;

        LockFlag.SetActive(locked);

        EventDelegate ed = new EventDelegate(this, "Invoke_ChooseLevel");
        EventDelegate.Add(UIB.onClick, ed);
    }

    public void Invoke_ChooseLevel()
    {
        if (locked)
        {
            SimpleDialog.Instance.ShowTips(GlobalText.MainLineLockTips);
            return;
        }

        if (m_LevelData == null)
        {
            m_LevelData = DataManager.Levels.GetObject(LevelID);
        }
        GameUIControler.m_pIns.m_QuestUIControler.InitData(m_LevelData);
    }
}
