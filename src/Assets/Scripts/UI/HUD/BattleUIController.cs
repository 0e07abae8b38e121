/*
 * Keeps the battle HUD's widget references as a scene singleton and, each frame, turns SimInput
 * axes into actions for the player's unit. A Mech receives only the fire axis. A Hero gets fire,
 * roll, weapon switching, grenades and medical kits, gated by its heroState and by the item counts
 * in GameRunningData. The ammo display forms a loop with the reload coroutine: RefreshAmmotext
 * starts a reload when a clip runs dry, and the coroutine calls RefreshAmmotext again when it
 * finishes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 战斗界面: 各控件的引用, 并把按钮写入SimInput的输入交给英雄(或机甲):
/// "Fire"(枪-1/刀1), "Roll"翻滚, "Select Weapon"武器槽, "Grenade"手雷, "Medical"医疗包
/// </summary>
public class BattleUIController : MonoBehaviour
{
    public static BattleUIController Instance;

    /// <summary>
    /// These axis names are read through SimInput. ResetAllSimInput zeroes them together with
    /// Horizontal and Vertical.
    /// </summary>
    public const string FireAxis = "Fire";
    public const string RollAxis = "Roll";
    public const string SelectWeaponAxis = "Select Weapon";
    public const string GrenadeAxis = "Grenade";
    public const string MedicalAxis = "Medical";
    public const string BuyAmmoAxis = "Buy Ammo";

    public Combo combo;
    public DaoButton daoButton;
    public RollButton rollButton;
    public MechControl mechControl;
    public HeroLifeBar lifeBar;
    public BossBlood _bossBlood;
    public QuestInfo questInfo;
    public BattleGo battleGo;
    public ScoreCount scoreCount;
    public GoldLevel_ExtraTime goldLevel_ExtraTime;
    public GameObject priceIcon;
    public SwitchButton _switchButton;
    public BuyItem Grenades_BuyItem;
    public BuyItem Medical_BuyItem;
    public GameObject m_PanelGuide;
    public GameObject heroUI;
    public GameObject mechUI;
    public GameObject otherUI;
    public GameObject joyStick;
    public GameObject addBloodTip;
    public Transform avatar;
    public UILabel fighting;
    public UILabel mainBatteryCount;
    public UILabel ammoText;
    public GameObject buyAmmo;
    public GameObject changeWeaponButton;
    public GameObject damageEffect;
    public Camera uiCamera;

    /// <summary>
    /// Decremented every frame while it is positive, even on frames where Update returns early
    /// below.
    /// </summary>
    public float breakCooldown;
    [HideInInspector]
    public Zombie nbZombie;

    /// <summary>
    /// Seconds that ChangeWeaponAmmo waits before it refills the clip.
    /// </summary>
    public float reloadTime = 1f;
    /// <summary>
    /// Cast to int when passed to Grenades.Show, so any fraction is dropped (100.7 becomes 100).
    /// </summary>
    public float grenadeDamage = 100f;
    public Vector2 grenadeRange = new Vector2(3f, 2f);
    public float medicalHealScale = 0.5f;

    /// <summary>
    /// Seconds left before damageEffect hides again. ShowDamageEffect sets it to 0.3.
    /// </summary>
    private float _damageEffectTime;
    /// <summary>
    /// The last sampled value of each edge-triggered axis, updated by IsAxisPressed.
    /// </summary>
    private float _lastRoll;
    private float _lastSelectWeapon;
    private float _lastGrenade;
    private float _lastMedical;

    /// <summary>
    /// The boss bar, mech UI, buy-ammo button, change-weapon button and damage flash all start
    /// hidden. The mech control is initialised only when guide zone 28 is in FinishedGuideZoneID.
    /// </summary>
    void Awake()
    {
        Instance = this;
        _bossBlood.gameObject.SetActive(false);
        mechUI.SetActive(false);
        buyAmmo.SetActive(false);
        changeWeaponButton.SetActive(false);
        damageEffect.SetActive(false);
        if (GameRunningData.Instance.FinishedGuideZoneID.Contains(28))
        {
            mechControl.Init();
        }
    }

    void Start()
    {
        // AddMissingComponent gives buyAmmo a UIButton if it lacks one. RefreshPrice is subscribed
        // to BattleScene.UpdatePrice and also runs once here, so the icon is right from the start.
        EventDelegate.Add(buyAmmo.AddMissingComponent<UIButton>().onClick, OnBuyAmmoClick);
        BattleScene.UpdatePrice += RefreshPrice;
        RefreshPrice();
    }

    void OnDestroy()
    {
        // Unsubscribes from the static event so it stops calling into this destroyed controller.
        // Instance is cleared only if no newer controller has already replaced it.
        BattleScene.UpdatePrice -= RefreshPrice;
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void RefreshPrice()
    {
        PriceIcon price = priceIcon.GetComponent<PriceIcon>();
        if (price != null)
        {
            price.UpdatePrice();
        }
    }

    void Update()
    {
        // The timers run before the early return below, so they keep counting during a break or
        // after the battle is complete.
        if (breakCooldown > 0)
        {
            breakCooldown -= Time.deltaTime;
        }
        if (_damageEffectTime > 0)
        {
            _damageEffectTime -= Time.deltaTime;
            if (_damageEffectTime <= 0)
            {
                damageEffect.SetActive(false);
            }
        }

        // All four edges are sampled before any early return, so lastValue stays current. A button
        // held through a break or pause is therefore not seen as a new press when play resumes.
        bool roll = IsAxisPressed(RollAxis, ref _lastRoll);
        bool selectWeapon = IsAxisPressed(SelectWeaponAxis, ref _lastSelectWeapon);
        bool grenade = IsAxisPressed(GrenadeAxis, ref _lastGrenade);
        bool medical = IsAxisPressed(MedicalAxis, ref _lastMedical);

        BattleScene battleScene = BattleScene.Instance;
        if (battleScene == null || battleScene.hero == null || battleScene.isComplete || battleScene.isBreaking || Time.timeScale == 0)
        {
            return;
        }
        // Fire is not edge-detected. Its raw value is handed on every frame for as long as it is
        // non-zero.
        float fire = SimInput.GetAxis(FireAxis);

        Mech mech = battleScene.hero as Mech;
        // A mech takes only the fire axis, so roll, weapon, grenade and medical presses are
        // dropped while the unit is a Mech.
        if (mech != null)
        {
            mech.HandleFireButton(fire);
            return;
        }

        Hero hero = battleScene.hero as Hero;
        if (hero == null || hero.Dying || !hero.gameObject.activeSelf)
        {
            return;
        }
        // Firing and weapon switching need HeroState.Other, and rolling also allows AutoAttack.
        // Grenade and medical use have no state check.
        if (hero.heroState.Equals(HeroState.Other))
        {
            hero.HandleFireButton(fire);
        }
        if (roll && rollButton.IsCanRoll() && (hero.heroState.Equals(HeroState.Other) || hero.heroState.Equals(HeroState.AutoAttack)))
        {
            hero.ChangeState(HeroState.Rolling);
        }
        if (selectWeapon && hero.heroState.Equals(HeroState.Other))
        {
            // The axis value itself is the slot index, cast to int, so 2.0 selects slot 2.
            SelectWeapon(hero, (int)SimInput.GetAxis(SelectWeaponAxis));
        }
        if (grenade)
        {
            ThrowGrenade(hero);
        }
        if (medical)
        {
            UseMedical(hero);
        }
    }

    /// <summary>
    /// 轴从0(或别的值)变成非0的那一帧
    /// </summary>
    private bool IsAxisPressed(string axisName, ref float lastValue)
    {
        float value = SimInput.GetAxis(axisName);
        // Example: the values 0, 1, 1, 0, 1 give true only on the second and fifth frames. Going
        // from 1 to 2 also counts as a press, because the value changed to another non-zero value.
        bool pressed = value != 0 && value != lastValue;
        lastValue = value;
        return pressed;
    }

    private void SelectWeapon(Hero hero, int index)
    {
        // Selecting the slot already in use, or an empty slot (GetWeaponData returns null),
        // changes nothing. Otherwise the knife combo is reset through daoButton before the switch.
        if (index == hero.weaponIndex || hero.GetWeaponData(index) == null)
        {
            return;
        }
        daoButton.ResetDao();
        hero.weaponIndex = index;
        hero.UpdateWeapon();
    }

    private void ThrowGrenade(Hero hero)
    {
        // With no grenades left, nothing happens. Otherwise one grenade is spent, Grenades.Show
        // gets hero.Flipped and the hero's position, and the buy item's count is refreshed.
        if (GameRunningData.Instance.GrenadesCount <= 0)
        {
            return;
        }
        GameRunningData.Instance.GrenadesCount--;
        Grenades.Show(hero.Flipped, hero.transform.position, (int)grenadeDamage, grenadeRange);
        Grenades_BuyItem.RefreshUI();
    }

    private void UseMedical(Hero hero)
    {
        // Refuses when no kits are left or life is already at lifeMax, so a kit is never spent on
        // a hero at full life.
        if (GameRunningData.Instance.MedicalCount <= 0 || hero.life >= hero.lifeMax)
        {
            return;
        }
        GameRunningData.Instance.MedicalCount--;
        hero.HealByScale(medicalHealScale);
        Medical_BuyItem.RefreshUI();
    }

    public void ResetAllSimInput()
    {
        // Zeroes every axis this class reads, plus Horizontal and Vertical. The next press from
        // zero is then detected as a new edge.
        foreach (string axisName in new string[] { "Horizontal", "Vertical", FireAxis, RollAxis, SelectWeaponAxis, GrenadeAxis, MedicalAxis, BuyAmmoAxis })
        {
            SimInput.SetAxis(axisName, 0f);
        }
        VirtualJoystick virtualJoystick = joyStick.GetComponent<VirtualJoystick>();
        if (virtualJoystick != null)
        {
            virtualJoystick.Release();
        }
    }

    /// <summary>
    /// true:英雄界面 false:机甲界面
    /// </summary>
    public void ChangeUI(bool isHero)
    {
        heroUI.SetActive(isHero);
        mechUI.SetActive(!isHero);
        if (isHero)
        {
            // The ammo text is refreshed only when switching to the hero UI.
            RefreshAmmotext();
        }
    }

    /// <summary>
    /// 当前武器的弹药: 弹夹打空且还有弹药箱时换弹, 全部打光时显示买弹药按钮
    /// </summary>
    public void RefreshAmmotext()
    {
        Hero hero = BattleScene.Instance.GetHero();
        WeaponData weaponData = hero.GetWeaponData(hero.weaponIndex);
        if (weaponData == null)
        {
            return;
        }
        BattleWeapon battleWeapon = hero.weapons[hero.weaponIndex];
        // A capacity of 0 shows 无限, and a negative capacity shows nothing. In both cases there is
        // no reload and no buy button.
        if (weaponData.AmmoCapacity <= 0)
        {
            ammoText.text = weaponData.AmmoCapacity == 0 ? "无限" : string.Empty;
            ShowBuyAmmo(false);
            return;
        }
        // A reload starts only when the clip is empty, more than one box remains and no reload is
        // running. The changeWeaponAmmo flag keeps repeated refreshes from starting a second
        // coroutine.
        if (battleWeapon.Ammo <= 0 && battleWeapon.AmmoBox > 1 && !hero.changeWeaponAmmo)
        {
            StartCoroutine(ChangeWeaponAmmo(hero, battleWeapon, weaponData));
        }
        // The reserve is capacity × (AmmoBox − 1), so AmmoBox also counts the loaded clip.
        // Example: capacity 30, Ammo 0 and AmmoBox 3 show 0/60 and start a reload; afterwards Ammo
        // 30 and AmmoBox 2 show 30/30.
        ammoText.text = Mathf.Max(0, battleWeapon.Ammo) + "/" + weaponData.AmmoCapacity * (battleWeapon.AmmoBox - 1);
        // The buy button appears only when the clip is empty and no spare box is left, for example
        // Ammo 0 with AmmoBox 1.
        ShowBuyAmmo(battleWeapon.Ammo <= 0 && battleWeapon.AmmoBox <= 1);
    }

    IEnumerator ChangeWeaponAmmo(Hero hero, BattleWeapon battleWeapon, WeaponData weaponData)
    {
        // The flag is set first so that the guard in RefreshAmmotext holds during the wait. The
        // refill goes to the BattleWeapon captured at the start, even if the hero switched weapons
        // in the meantime.
        hero.changeWeaponAmmo = true;
        AudioManager.PlaySound(AudioManager.changeWeaponAmmoSound, 0.1f);
        yield return new WaitForSeconds(reloadTime);
        battleWeapon.Ammo = weaponData.AmmoCapacity;
        battleWeapon.AmmoBox--;
        GameRunningData.SaveWeaponAmmo(battleWeapon);
        hero.changeWeaponAmmo = false;
        RefreshAmmotext();
    }

    public void ShowBuyAmmo(bool isShow)
    {
        buyAmmo.SetActive(isShow);
    }

    public void BuyAmmoShake()
    {
        // Restarts buyAmmo's tween from its beginning, if it has one.
        UITweener tweener = buyAmmo.GetComponent<UITweener>();
        if (tweener != null)
        {
            tweener.ResetToBeginning();
            tweener.enabled = true;
        }
    }

    public void BuyAmmoSuccess()
    {
        ShowBuyAmmo(false);
    }

    /// <summary>
    /// 买弹药按钮
    /// </summary>
    public void OnBuyAmmoClick()
    {
        Hero hero = BattleScene.Instance.GetHero();
        // Opens the buy dialog for the weapon data of the current slot.
        DialogUIControl.Instance.ShowBuyAmmo(hero.GetWeaponData(hero.weaponIndex));
    }

    public void ShowChangeWeaponButton(bool isShow)
    {
        changeWeaponButton.SetActive(isShow);
    }

    public void ShowDamageEffect()
    {
        damageEffect.SetActive(true);
        // A new hit restarts the full 0.3 seconds rather than adding to the time left.
        _damageEffectTime = 0.3f;
    }

    /// <summary>
    /// 离英雄最近的处于强袭(Break)状态的僵尸
    /// </summary>
    public Zombie GetNearBreakZombie()
    {
        Zombie nearZombie = null;
        float minDist = float.MaxValue;
        Vector3 heroPos = BattleScene.Instance.hero.transform.position;
        foreach (Zombie zombie in BattleScene.Instance.currBreakZombie)
        {
            if (zombie == null || zombie.Dying || !zombie.attackMode.Equals(ZombieAttackMode.Break))
            {
                continue;
            }
            // Squared distances keep the same order as real distances without a square root. Null,
            // dying and non-Break entries are skipped, and the result is null when none qualify.
            float dist = (zombie.transform.position - heroPos).sqrMagnitude;
            if (dist < minDist)
            {
                minDist = dist;
                nearZombie = zombie;
            }
        }
        return nearZombie;
    }
}
