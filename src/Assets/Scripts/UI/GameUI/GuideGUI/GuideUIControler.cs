/*
 * Runs tutorial guides defined by GuideData rows grouped by ZoneId. StartGuideZoneByID begins a
 * zone by pointing GuideWhich just before the zone's first row. ShowNextGuide then walks rows by
 * consecutive Id until the ZoneId changes. Each row can copy real buttons into an overlay that
 * finishes the step when clicked, show an NPC speech bubble, point an arrow, pause time, or wait
 * for simulated input or a screen tap. In the Battle scene, Update also starts zones from hero
 * position, nearby zombies or battle state, only while no step is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuideUIControler : MonoBehaviour {
    private static GuideUIControler pIns;
    /// <summary>
    /// Lazily finds the component on the battle UI's guide panel when a battle scene exists,
    /// otherwise on the game UI's guide panel; Awake also sets it directly.
    /// </summary>
    public static GuideUIControler m_pIns
    {
        get
        {
            if (pIns == null)
            {
                if (BattleScene.Instance != null)
                {
                    pIns = BattleUIController.Instance.m_PanelGuide.GetComponent<GuideUIControler>();
                }
                else if (GameUIControler.m_pIns != null)
                {
                    pIns = GameUIControler.m_pIns.m_PanelGuide.GetComponent<GuideUIControler>();
                }
            }
            return pIns;
        }
    }
    void Awake()
    {
        pIns = this;
    }
    List<Transform> srcButton = new List<Transform>();
    public Transform CopyButton;
    public Transform Arrow;
    public GameObject Mask;
    public Transform GirlSay;
    /// <summary>
    /// Current step, or null when no zone is running; StartGuideZoneByID refuses to start while it
    /// is set, and other scripts poll it to wait for a zone to end.
    /// </summary>
    public GuideData currGuide;
    UILabel girlText;
    UILabel girlName;
    public int ZoneID;
    /// <summary>
    /// Id of the current row; ShowNextGuide increments it and reads the row with that id.
    /// </summary>
    public int GuideWhich;
    /// <summary>
    /// Guards the one-time per-step actions in Update; ShowNextGuide resets it for each new step.
    /// </summary>
    bool SpecialFlag;
    float beforeTime;
    float startTime;

    public bool StartGuideZoneByID(int ZoneID)
    {
        // Fails without starting anything if a step is already showing, the zone was finished, or
        // guide mode is off.
        if (currGuide != null || GameRunningData.Instance.FinishedGuideZoneID.Contains(ZoneID) || !GameRunningData.Instance.isGuide)
            return false;
        List<GuideData> mGuideZone = new List<GuideData>();
        foreach (GuideData guide in DataManager.GuideDatas.Objects)
        {
            if (guide.ZoneId == ZoneID)
                mGuideZone.Add(guide);
        }
        if (mGuideZone == null || mGuideZone.Count == 0)
            return false;
        gameObject.SetActive(true);
        Mask.SetActive(true);
        GirlSay.gameObject.SetActive(true);
        this.ZoneID = ZoneID;
        // One less than the first row's id, because ShowNextGuide increments before reading; rows
        // are taken in the order DataManager lists them.
        GuideWhich = mGuideZone[0].Id - 1;
        ShowNextGuide();
        return true;      
    }
    bool showArrow;
    Transform ArrowT;
    void Update()
    {
        ShowArrow();
        if (Application.loadedLevelName.Equals("Battle"))
        {
            if (currGuide == null)
            {
                if (GameRunningData.Instance.LevelId == -1)
                {
                    if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(82))
                    {
                        // Zone-start triggers use the hero's local x: for example, zone 82 starts
                        // once it passes 20.6 in level -1.
                        if (BattleScene.Instance.hero.transform.localPosition.x > 20.6f)
                        {
                            StartGuideZoneByID(82);
                        }
                    }
                    if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(11)
                        && GameRunningData.Instance.FinishedGuideZoneID.Contains(4))
                    {
                        // Zone 11 needs zone 4 finished and triggers when a zombie is in front of
                        // the hero, at most 2 units ahead and 1 unit off vertically; x is mirrored
                        // when the hero faces left.
                        Hero hero = BattleScene.Instance.hero as Hero;
                        if (hero != null)
                        {
                            foreach (Character enemy in BattleScene.Instance.GetEnemies())
                            {
                                if (!(enemy is Zombie))
                                    continue;
                                Vector3 dist = enemy.transform.position - hero.transform.position;
                                if (hero.Flipped)
                                    dist.x = -dist.x;
                                if (dist.x < 0)
                                    continue;
                                if (dist.x <= 2f && Mathf.Abs(dist.y) <= 1f)
                                {
                                    StartGuideZoneByID(11);
                                }
                            }
                        }
                    }
                    if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(84))
                    {
                        if (BattleScene.Instance.hero.transform.localPosition.x > 36.5f)
                        {
                            StartGuideZoneByID(84);
                        }
                    }
                }
                else if (GameRunningData.Instance.LevelId == 0)
                {
                    if (!BattleScene.Instance.isComplete && !GameRunningData.Instance.FinishedGuideZoneID.Contains(22))
                    {
                        if (BattleScene.Instance.hero.transform.localPosition.x > 13.6f)
                        {
                            StartGuideZoneByID(22);
                        }
                    }
                    if (!BattleScene.Instance.isComplete && !GameRunningData.Instance.FinishedGuideZoneID.Contains(90))
                    {
                        if (BattleScene.Instance.hero.transform.localPosition.x > 46)
                        {
                            StartGuideZoneByID(90);
                        }
                    }
                }
                else if (GameRunningData.Instance.LevelId == 1)
                {
                    if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(91) && BattleScene.Instance.currHeroStage == 1)
                    {
                        StartGuideZoneByID(91);
                    }
                    // Zone 28 also initialises the mech control before starting, once the quest
                    // counter passes 30 in guide mode.
                    if (GameRunningData.Instance.isGuide && !GameRunningData.Instance.FinishedGuideZoneID.Contains(28) && BattleScene.Instance.quest.objectives.counter > 30)
                    {
                        BattleUIController.Instance.mechControl.Init();
                        StartGuideZoneByID(28);
                    }
                }
            }
            else
            {
                // During step 4 of level -1 the Go indicator is shown every frame.
                if (GameRunningData.Instance.LevelId == -1 && currGuide.Id == 4)
                    BattleUIController.Instance.battleGo.ShowGo();
            }
        }
        if (currGuide != null)
        {
            // SimInput lists comma-separated axes; the first one with a nonzero value clears all
            // listed axes and finishes the step.
            if (!string.IsNullOrEmpty(currGuide.SimInput))
            {
                string[] inputs = currGuide.SimInput.Split(',');
                foreach (string input in inputs)
                {
                    if (SimInput.GetAxis(input) != 0)
                    {
                        if (currGuide.Id == 4)
                        {
                            // For step 4, input is ignored until the hero has reached x 3.6, so
                            // the step only ends after moving that far.
                            if (BattleScene.Instance.hero.transform.position.x < 3.6f)
                                return;
                        }
                        foreach (string i in inputs)
                        {
                            SimInput.SetAxis(i, 0);
                        }
                        ShowGuideOver();
                        return;
                    }
                }
            }
            // Steps 7, 10, 349 and 22 each run their panel selection or scroll once per step,
            // guarded by SpecialFlag.
            if (currGuide.Id == 7 && !SpecialFlag)
            {
                PanelWeaponControler.SelectWeapon = 4;
                SpecialFlag = true;
            }
            if (currGuide.Id == 10 && !SpecialFlag)
            {
                PanelWeaponControler.m_pIns.ScrollToWeapon(25);
                SpecialFlag = true;
            }
            if (currGuide.Id == 349 && !SpecialFlag)
            {
                PanelWeaponControler.m_pIns.ScrollToWeapon(11);
                SpecialFlag = true;
            }

            if (currGuide.Id == 22 && !SpecialFlag)
            {
                PanelHeroControler.m_pIns.ScrollByID(0);
                SpecialFlag = true;
            }
           
        }
    }
    /// <summary>
    /// Advances to the next row; if it is missing or belongs to another zone, the zone ends with
    /// currGuide null and the mask hidden.
    /// </summary>
    public void ShowNextGuide()
    {
        SpecialFlag = false;
        startTime = Time.realtimeSinceStartup;
        GuideWhich++;
        currGuide = DataManager.GuideDatas.GetObject(GuideWhich);
        if (currGuide == null || currGuide.ZoneId != ZoneID)
        {
            currGuide = null;
            Mask.SetActive(false);
            return;
        }
        // The zone is recorded as finished and saved when its last step starts, not when that step
        // is closed.
        GuideData nextGuide = DataManager.GuideDatas.GetObject(GuideWhich + 1);
        if (nextGuide == null || nextGuide.ZoneId != ZoneID)
        {
            GameRunningData.Instance.FinishedGuideZoneID.Add(ZoneID);
            GameRunningData.Save();
        }
        // StartDelayTime delays Show by that many seconds via Invoke.
        if (currGuide.StartDelayTime > 0)
            Invoke("Show", currGuide.StartDelayTime);
        else
            Show();

    }
    /// <summary>
    /// Builds the current step's visuals: button copies, NPC bubble, sound, and an optional pause.
    /// </summary>
    void Show()
    {
        if (!string.IsNullOrEmpty(currGuide.CopyButton))
        {
            string[] buttonName = currGuide.CopyButton.Split(',');
            CopyButton.gameObject.SetActive(true);
            foreach (string bName in buttonName)
            {
                // Each name is looked up under this transform; names not found are skipped.
                Transform srcButtonT = transform.Find(bName);
                if (srcButtonT != null)
                {
                    CopyButtonGameObject(srcButtonT);
                }
            }
            // Originals are hidden while the copies sit on top; ShowGuideOver shows them again.
            foreach (Transform t in srcButton)
            {
                t.gameObject.SetActive(false);
            }
        }
        else
        {
            CopyButton.gameObject.SetActive(false);
            showArrow = false;
        }
        if (!string.IsNullOrEmpty(currGuide.Text))
        {
            // A positive NPCPositionX picks the "Right" bubble, and zero or negative picks "Left";
            // the bubble is then moved to the row's position.
            Transform t = GirlSay.SetChildActive(currGuide.NPCPositionX > 0 ? "Right" : "Left");
            for (int i = 0; i < t.childCount; i++)
            {
                Transform tchild = t.GetChild(i);
                if (tchild.name.Equals("GirlText"))
                {
                    tchild.GetComponent<UILabel>().text = currGuide.Text;
                }
                else if (tchild.name.Equals("GirlNme"))
                {
                    tchild.GetComponent<UILabel>().text = currGuide.NPCName;
                }
                else if (tchild.name.Equals("NPC"))
                {
                    tchild.SetChildActive(currGuide.NPCGameObject);
                }
            }
            t.localPosition = new Vector3(currGuide.NPCPositionX, currGuide.NPCPositionY);
        }
        else
            GirlSay.SetChildActive(string.Empty);
        AudioManager.PlaySound(currGuide.SoundPath, 0.1f);
        // When a step pauses time, the previous timeScale is kept in beforeTime and restored in
        // ShowGuideOver.
        if (currGuide.TimeScale == 0)
        {
            beforeTime = Time.timeScale;
            Time.timeScale = currGuide.TimeScale;
        }
    }
    /// <summary>
    /// Ends the current step: restores hidden originals, removes copies and the arrow, undoes any
    /// pause, then calls ShowNextGuide.
    /// </summary>
    public void ShowGuideOver()
    {
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
        if (srcButton != null && srcButton.Count > 0)
        {
            foreach (Transform t in srcButton)
            {
                // Originals stay hidden for step 8 and for buttons named BreakGuide or
                // BreakGuide2.
                if (currGuide.Id == 8 || t.name.Equals("BreakGuide") || t.name.Equals("BreakGuide2"))
                    continue;
                t.gameObject.SetActive(true);
            }
            srcButton.Clear();
        }
        CopyButton.DestroyAllChild();
        CopyButton.gameObject.SetActive(false);
        showArrow = false;
        if(currGuide.TimeScale == 0)
            Time.timeScale = beforeTime;
        ShowNextGuide();
    }

	private void CopyButtonGameObject(Transform _srcButton)
	{
		// The original is activated before Instantiate, so the copy starts active; it is recorded
		// in srcButton to be shown again later.
		_srcButton.gameObject.SetActive (true);
		srcButton.Add(_srcButton);
		Transform t = Instantiate (_srcButton) as Transform;
		CopyButton.AttachChild(t,true);
		t.position = _srcButton.position;
		t.rotation = _srcButton.rotation;
		// The copy matches the original's world position and rotation, scaled by the row's
		// LocalScale factor.
		t.localScale = _srcButton.localScale * currGuide.LocalScale;
        t.name = _srcButton.name;
		UIButton uibutton = t.gameObject.GetComponentInChildren<UIButton>();
        // A UIButton is added only if none exists and the step is neither a touch-screen step nor
        // step 4; whichever button results gets ShowGuideOver on click.
        if (uibutton == null && !currGuide.TouchScreen && currGuide.Id != 4)
            uibutton = t.gameObject.AddMissingComponent<UIButton>();
        if (uibutton != null)
        {
            List<EventDelegate> event_On_click = uibutton.onClick;
            EventDelegate.Add(event_On_click,new EventDelegate(this,"ShowGuideOver"));
        }
		// The arrow follows the last copied button.
		showArrow = true;
		ArrowT = t;
	}
    /// <summary>
    /// Handles a tap on the guide panel; taps count only on TouchScreen steps, after
    /// TouchScreenDelayTime real seconds since the step began.
    /// </summary>
    public void OnClick()
    {
        if (Time.realtimeSinceStartup - startTime < currGuide.TouchScreenDelayTime)
            return;
        if(currGuide.Id == 17)
        {
            // Step 17 also waits until the hero panel reports its characters are initialised.
            if (!PanelHeroControler.m_pIns.InitCharacterFlag)
                return;
        }
        if (currGuide.TouchScreen)
        {
            // Zone 83 shows the plane at the hero's x, and zone 81 completes the battle, before
            // the step ends.
            if (currGuide.ZoneId == 83)
            {
                Character hero = BattleScene.Instance.hero;
                BattleScene.Instance.ShowPlane(hero.transform.position.x, false);
            }
            if (currGuide.ZoneId == 81)
                BattleScene.Instance.Complete();
            ShowGuideOver();
        }
    }
	/// <summary>
	/// Runs every Update: while an arrow target exists, places the arrow on it, otherwise parks it
	/// at (10000, 10000) off screen.
	/// </summary>
	private void ShowArrow()
	{
		if (showArrow && ArrowT != null) {
			Arrow.position = ArrowT.position;
		    if (currGuide != null)
		    {
		        // With UseButtonPos the offset is added to the button's position; otherwise the
		        // offset replaces the local position.
		        if (currGuide.UseButtonPos)
		            Arrow.localPosition += new Vector3(currGuide.ShowArrowOffsetX,currGuide.ShowArrowOffsetY);
		        else
		            Arrow.localPosition = new Vector3(currGuide.ShowArrowOffsetX, currGuide.ShowArrowOffsetY);
		        Arrow.localEulerAngles = new Vector3(0,0,currGuide.ArrowEulerAngles);
		        Transform fingerT = Arrow.FindChild("FingerAnim");
		        if (fingerT != null)
		        {
		            fingerT.gameObject.SetActive(currGuide.ShowFinger);
		        }
                Transform arrowT = Arrow.FindChild("ArrowChild");
                if (arrowT != null)
                {
                    arrowT.gameObject.SetActive(currGuide.ShowArrow);
                }
		    }
		} else {
			Arrow.position = new Vector3 (10000, 10000);
		}
	}
}
