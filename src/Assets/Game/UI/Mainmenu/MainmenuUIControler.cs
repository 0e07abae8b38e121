/*
 * Main menu controller: on wake it fixes timing and frame rate, loads saved progress and wipes it
 * when the level is negative. While enabled, it refreshes the gift icons and complaint button each
 * time SpecificFunction reports a successful connection. Buttons start the game, open the
 * complaint text panel or exit, and Escape in Update routes through NewExit. Starting a game goes
 * straight to the "Battle" scene when there is no level yet, and to the "Level" scene otherwise.
 */
using UnityEngine;
using System.Collections;

public class MainmenuUIControler : MonoBehaviour {
	public static MainmenuUIControler m_pIns;
	
	public GameObject Setting;
	public GameObject ExitButton;
	
	public GameObject Tousu;
	public GameObject TousuButton;

	public bool ExitFlag = false;	
	
	public ProbablyDisplayIcon m_Dhjl = null;
	public ProbablyDisplayIcon m_Beginner = null;
	public ProbablyDisplayIcon m_BattleIcon = null;
	public ProbablyDisplayIcon m_SummerIcon = null;
	public ProbablyDisplayIcon m_WeekendIcon = null;

	public ExitUIControler exitUI;
	
	private float cooldown = 1.0f;

    private void Awake() 
	{
		Time.timeScale = 1;
		Application.targetFrameRate = 30;
		m_pIns = this;
		// -1 is SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

		GameRunningData.Load();
		// A CurrLevel of -1 or below deletes every PlayerPrefs key and drops the loaded instance.
		if (GameRunningData.Instance.CurrLevel <= -1) {
			clearData();
			GameRunningData.Instance = null;
		}
	}

	private void OnEnable() 
	{
		SpecificFunction.connectSuccessAction += RefreshUI;
	}

	private void OnDisable() 
	{
		SpecificFunction.connectSuccessAction -= RefreshUI;
	}

	private void RefreshUI() 
	{
		RefreshGiftButton();

		TousuButton.SetActive(PGIAPManager.sharedInstance.TelDeclaration == 1);
	}

	private void Start() 
	{
		//main界面刷新的设置
		Setting.SetActive(false);
		exitUI.gameObject.SetActive(false);
		Tousu.SetActive(false);
		AudioManager.Instance.PlayMusic(AudioManager.LogoBgMusicFilePath, 0);
		ExitFlag = false;

		RefreshUI();
	}

	public void RefreshGiftButton() 
	{
		m_Dhjl.gameObject.SetActive(false);

		if (GameRunningData.Instance.CurrLevel >= 0) {

			// Icons stack downward 90 units apart in this order, e.g. beginner slot at y 0, summer
			// at -90 and weekend at -180 when all three are placed.
			ProbablyDisplayIcon[] icons = new ProbablyDisplayIcon[] {m_Beginner, m_SummerIcon, m_WeekendIcon};
			int index = 0;

			for (int i = 0; i < icons.Length; i++) {
				// The first slot is always positioned. If the beginner icon's Init returns false,
				// the battle icon is initialised instead, and its timer is reset once expired.
				if (icons[i].Equals(m_Beginner)) {
					if (m_Beginner.Init()) {
						if (GiftTimeCount.GetBeginnerTime() <= 0) {
							GiftTimeCount.ResetBeginnerTime();
						}
					} else {
						m_BattleIcon.Init();
						if(GiftTimeCount.GetBattleGiftTime() <= 0) {
							GiftTimeCount.ResetBattleGiftTime();
						}
					}
					icons[i].transform.localPosition = new Vector3(0, index * (-90), 0);
					index++;
				} else if (icons[i].Equals(m_SummerIcon)) {
					icons[i].transform.localPosition = new Vector3(0, index * (-90), 0);
					index++;
				} else if (icons[i].Equals(m_WeekendIcon)) {
					// The weekend icon takes a slot only when its Init returns true, so no gap is
					// left otherwise.
					if (m_WeekendIcon.Init()) {
						if (GiftTimeCount.GetWeekendTime() <= 0) {
							GiftTimeCount.ResetWeekendTime();
						}
						icons[i].transform.localPosition = new Vector3(0, index * (-90), 0);
						index++;
					}
				}
			}
		} else {
			m_WeekendIcon.Show(false);
			m_Beginner.Show(false);
			m_SummerIcon.Show(false);
		}
    }
	
    private void Update() 
	{
        // cooldown must fall below zero before Escape is read, and it resets to 1 second after
        // each exit request, so Escape acts at most about once a second.
        if (cooldown < 0) {
            if (Input.GetKey(KeyCode.Escape)) 
			{
                NewExit();
                cooldown = 1.0f;
            }
        }
		else {
            cooldown -= Time.deltaTime;
        }
    }
	
    public void clearData() 
	{
        PlayerPrefs.DeleteAll();
    }
	
    public void Invoke_StartGame() 
	{
		CollectInfoManager.OrdinaryEvent("Defined_Login", true) ;
        StartCoroutine(EnterGame());
    }
	
	public void Invoke_Tousu() 
	{
		Tousu.SetActive(true);
		for(int i = 0; i < Tousu.transform.childCount; i++) {
			Transform childT = Tousu.transform.GetChild(i);
			if(childT.name.Equals("Text1")) {
				childT.GetComponent<UILabel>().text = GlobalText.TousuText1;
			}
			else if(childT.name.Equals("Text2")) {
				childT.GetComponent<UILabel>().text = GlobalText.TousuText2;
			}
			else if(childT.name.Equals("Text3")) {
				childT.GetComponent<UILabel>().text = GlobalText.TousuText3;
			}
			else if(childT.name.Equals("Text4")) {
				childT.GetComponent<UILabel>().text = GlobalText.TousuText4;
			}
			else if(childT.name.Equals("Text5")) {
				childT.GetComponent<UILabel>().text = GlobalText.TousuText5;
			}
		}
	}
	
	public void Invoke_Tousu_Back() 
	{
		Tousu.SetActive(false);
	}
	
	public void Invoke_Exit() 
	{
		// With the gift flag on, a player who has a level needs two presses. The first sets
		// ExitFlag and shows the starter gift if the lucky gift is unbought; the next press exits.
		// A negative level exits at once.
		if(PGIAPManager.sharedInstance.ShowOpenGift == 1) {	// 显示开启礼包
			if(GameRunningData.Instance.CurrLevel < 0 || ExitFlag) {
				CallJavaManager.Instance.Exit();
				ExitFlag = false;
			}
			else {
				ExitFlag = true;
				if(!GameRunningData.Instance.LuckyGiftIsBuy) {
					GiftUIControl.Instance.ShowXINSHOU(null);
				}
				else {
					CallJavaManager.Instance.Exit();
					ExitFlag = false;
				}
			}
		}
		else {
			CallJavaManager.Instance.Exit();
		}
	}
	
    //开始游戏后，点击"开始"按钮的动作;
    private IEnumerator EnterGame() 
	{
		m_pIns = null;
	
        GameRunningData.Instance.LastResult = true;
        GameRunningData.Instance.BuyWeaponID = -2;
		GameRunningData.Instance.BuyHeroID = -2;

        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
		// A negative level means no progress yet: -2 starts level id -1, and any other negative
		// value starts level 0. Either way, play goes straight into battle with 3 grenades.
		if(GameRunningData.Instance.CurrLevel < 0) {
			if (GameRunningData.Instance.CurrLevel == -2) {
				GameRunningData.Instance.LevelId = -1;
			} else {
				GameRunningData.Instance.LevelId = 0;
			}
			CollectInfoManager.LevelStart(GameRunningData.Instance.LevelId.ToString());
			GameRunningData.Instance.GrenadesCount = 3;
			Loading.Instance.ApplicationLoadLevel("Battle", 1);
		}
		else {
			Loading.Instance.ApplicationLoadLevel("Level", 1);
		}
		yield return new WaitForSeconds(0.3f);
    }

	public void NewExit()
	{
		// Only players with a level get the exit panel; others exit directly.
		if (GameRunningData.Instance.CurrLevel >= 0) {
			exitUI.Open_Exit();
		} else {
			CallJavaManager.Instance.Exit();
		}
	}
}
