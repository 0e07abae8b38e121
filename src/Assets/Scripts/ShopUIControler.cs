/*
 * Runs the shop screen, which swaps places with the main menu object and switches among hero,
 * weapon, mech and medal tabs. Group-3 tab buttons raise MainButton.OnGroupButtonClick, which
 * reaches OnButtonClick only while the shop is enabled, and ShowPanel hides the previous panel,
 * shows the new one and records it in CurrPanel. The Invoke methods open the shop from elsewhere
 * by checking CurrLevel, activating the shop and simulating a tab click through OpenNotByClick.
 * FromWhichToBuy remembers which tab sent the player to the medal tab so Invoke_ShopBack can
 * return there.
 */
using UnityEngine;

public class ShopUIControler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other screens call RefreshGoldAndGem through it after spending or earning
    /// currency.
    /// </summary>
    public static ShopUIControler m_pIns;

	public GameObject m_Main;
	public MainButton  slotButton;
    public PanelHeroControler m_PanelHero;
    public PanelMechControler m_PanelMech;
    public PanelWeaponControler m_PanelWeapon;

	void Awake()
	{
		m_pIns = this;
		CurrPanel  = -1;
        // Layout follows the saved ShowMech flag, false by default; when it is off, the mech
        // button mbs[2] is moved far from the others and the remaining three are respaced, so mbs
        // needs at least 4 entries.
        if (GameRunningData.LoadData<bool>("ShowMech", false))
        {
            mbs[0].transform.localPosition = new Vector3(-332, -3, 0);
            mbs[1].transform.localPosition = new Vector3(-217, -3, 0);
            mbs[2].transform.localPosition = new Vector3(-102, -3, 0);
            mbs[3].transform.localPosition = new Vector3(13, -3, 0);
        }
        else
        {
            mbs[0].transform.localPosition = new Vector3(-300, -3, 0);
            mbs[1].transform.localPosition = new Vector3(-165, -3, 0);
            mbs[2].transform.localPosition = new Vector3(-10000, -10000, 0);
            mbs[3].transform.localPosition = new Vector3(-30, -3, 0);
        }
	}

	void OnEnable()
	{
		RefreshGoldAndGem();
		// Subscribed here and removed in OnDisable, so tab clicks reach this object only while the
		// shop is active.
		MainButton.OnGroupButtonClick +=OnButtonClick;
	}
    public void RefreshGoldAndGem()
    {
        if (GameUIControler.m_pIns != null)
        {
            GameUIControler.m_pIns.RefreshGoldAndGem();
        }
    }
    void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }
	/// <summary>
	/// Starts at -1 in Awake, so the first ShowPanel always switches panels.
	/// </summary>
	private int CurrPanel;//all button in this group,only one could be in op at some time
    public void OnButtonClick(int Group, int which)
    {
        // Other groups share the same static event and are ignored.
        if (Group != 3)
            return;
        switch (which)
        {
            case 1://hero
                FromWhichToBuy = -1;
                ShowPanel(1);break;
            case 2://weapon
                FromWhichToBuy = -1;
                ShowPanel(2); 
                break;
            case 3://mech
                FromWhichToBuy = -1;
                ShowPanel(3); 
                break;
            // The medal tab leaves FromWhichToBuy alone, so a source set by Invoke_ShopBuy
            // survives its simulated click.
            case 4://diamond
                ShowPanel(4); 
                break;
        }
    }
    public void Invoke_ShopBack()
    {
        // Only after reaching the medal tab through Invoke_ShopBuy does Back return somewhere
        // other than the main menu: source 5 still closes to the main menu, any other source
        // reopens that tab, e.g. Invoke_ShopBuy(2) then Back shows the weapon tab again.
        if (CurrPanel == 4 && FromWhichToBuy!=-1)
        {
            if (FromWhichToBuy == 5)
            {
                gameObject.SetActive(false);
                m_Main.SetActive(true);
                AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath);
            }
            else
            {
                OpenNotByClick(FromWhichToBuy);
            }
        }
        else
        {
            gameObject.SetActive(false);
            m_Main.SetActive(true);
            AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath);
        }
        if (MapUIControler.m_pIns != null)
        {
            MapUIControler.m_pIns.RefreshZoneName();
        }
    }

	private void ShowPanel(int flag)
	{
		// The title is set even when the tab is unchanged, before the early return.
		switch (flag) {
			case 1:
				GameUIControler.SetTitle(GlobalText.Hero);
				break;
			case 2:
				GameUIControler.SetTitle(GlobalText.Weapon);
				break;
			case 3:
				GameUIControler.SetTitle(GlobalText.Mech);
				break;
			case 4:
				GameUIControler.SetTitle(GlobalText.Medal);
				break;
			default:
				break;
		}
		
		if(CurrPanel==flag)return;
		switch(CurrPanel)
		{
			case 1:
                m_PanelHero.gameObject.SetActive(false);
				break;
			case 2:
                m_PanelWeapon.gameObject.SetActive(false);
				break;
			case 3:
                m_PanelMech.gameObject.SetActive(false);
				break;
			// The medal tab has no panel object here, so switching to or from 4 only changes the
			// title and CurrPanel.
			case 4:
				break;
		}
		
		switch(flag)
		{
			case 1:
                m_PanelHero.gameObject.SetActive(true);
				break;
			case 2:
                m_PanelWeapon.gameObject.SetActive(true);
				break;
			case 3:
                m_PanelMech.gameObject.SetActive(true);
				break;
			case 4:
				break;
		}
		
		CurrPanel=flag;
	}

    /// <summary>
    /// Tab buttons; Awake positions indices 0 to 3.
    /// </summary>
    public MainButton[] mbs;
    /// <summary>
    /// Clicks the first group-3 button whose ButtonID matches, as if the player had pressed it; no
    /// match does nothing.
    /// </summary>
    public void OpenNotByClick(int flag)
    {
        for (int i = 0; i < mbs.Length; i++)
        {
            if (mbs[i].Group == 3 && mbs[i].ButtonID == flag)
            {
                mbs[i].startsActive = true;
                mbs[i].OnClick();
                break;
            }
        }
    }
    public void InvokeOpenShopToWeapon(int WeaponID)
    {
        // The weapon shop stays locked until CurrLevel reaches 1, and the tip names level 1's zone
        // index.
        if (GameRunningData.Instance.CurrLevel < 1)
        {
            SimpleDialog.Instance.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(1).ZoneId_Index));
            return;
        }
        PanelWeaponControler.SelectWeapon = WeaponID;
        InvokeOpenShop();
    }
    public void InvokeOpenShop()
    {
        if (GameRunningData.Instance.CurrLevel < 1)
        {
            SimpleDialog.Instance.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(1).ZoneId_Index));
            return;
        }
        FromWhichToBuy = -1;
        // The main menu is hidden and shop music started only when the shop was closed, so calls
        // while it is open just change tab.
        if (!this.gameObject.activeSelf)
        {
            m_Main.SetActive(false);
            AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath);
            this.gameObject.SetActive(true);
        }
        OpenNotByClick(2);
    }
    public void InvokeOpenToHero()
    {
        // The hero tab needs CurrLevel 3, and InvokeOpenToMech below needs 4.
        if (GameRunningData.Instance.CurrLevel < 3)
        {
            SimpleDialog.Instance.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(3).ZoneId_Index));
            return;
        }
        FromWhichToBuy = -1;
        if (!this.gameObject.activeSelf)
        {
            m_Main.SetActive(false);
            AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath);
            this.gameObject.SetActive(true);
        }
        OpenNotByClick(1);
    }
	public void InvokeOpenToMech()
	{
		if(GameRunningData.Instance.CurrLevel<4)
		{
            SimpleDialog.Instance.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(4).ZoneId_Index));
			return;
		}
        FromWhichToBuy = -1;
        if (!this.gameObject.activeSelf)
        {
            m_Main.SetActive(false);
            AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath);
            this.gameObject.SetActive(true);
        }
        OpenNotByClick(3);
	}
    public void InvokeOpenShopBuy()
    {
        DialogUIControl.Instance.Show("Shop");
    }
    /// <summary>
    /// -1 means no return target; tab clicks 1 to 3 and the Invoke openers reset it.
    /// </summary>
    private int FromWhichToBuy;
    public void Invoke_ShopBuy(int From)
    {
        if (!this.gameObject.activeSelf)
        {
            m_Main.SetActive(false);
            AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath);
            this.gameObject.SetActive(true);
        }
        // Set after activation and before the simulated medal click, so Invoke_ShopBack knows
        // where to go.
        FromWhichToBuy = From;
        OpenNotByClick(4);
    }
}
