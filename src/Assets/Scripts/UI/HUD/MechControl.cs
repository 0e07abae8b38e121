/*
 * Controls the HUD button that turns the hero into a mech and back. Click checks the lock, battle
 * state, hero state and per-level use count. ChangeToMech then hides the hero with zero scale and
 * Dying set, spawns a pooled mech at the hero's position and makes it BattleScene's hero.
 * ChangeToHero reverses the swap using the saved hero and scale. Update counts down the mech's
 * lifetime on the timer label and fires its alarm once. The RollButton on CDMask holds the
 * cooldown that ChangeMechButton(false) starts and that gates the next change.
 */
using UnityEngine;
using System.Collections;

public class MechControl : MonoBehaviour {

    public float _existTime;
    private float _alarmTime;

    public Character mech;
    public Character hero;

    /// <summary>
    /// Hero scale saved by ChangeToMech so that ChangeToHero can undo the zero scale used to hide
    /// the hero.
    /// </summary>
    private Vector3 mechScale;
    private Vector3 heroScale;

    public GameObject fightingTime;
    public GameObject CDMask;
    public GameObject fightingAnim;
    public GameObject Lock;

    /// <summary>
    /// Counts mech uses only in levels with a positive ID; levels with ID 0 or less do not count.
    /// </summary>
    private int _mechCount = 0;
    public int mechCount
    {
        get
        {
            return _mechCount;
        }
    }
    
    private MechData _mechData;
    public MechData mechData
    {
        get
        {
            // Loaded on first read and cached for the component's lifetime, so a later change to
            // the stored "MechId" is not picked up.
            if (_mechData == null)
            {
                int mechId = Util.GetCurrMaxID(false,GameRunningData.LoadData("MechId",51));
                
                _mechData = DataManager.Mechs.GetObject(mechId);
            }

            return _mechData;
        }
    }
        
    //每关机甲数量
    private int _mechTime = 1;

    public int mechTime
    {
        get
        {
            return _mechTime;
        }
        set
        {
            _mechTime = value;
        }
    }
    
    public void Init()
    {
        gameObject.SetActive(true);
        fightingTime.SetActive(false);
        CDMask.SetActive(true);
        fightingAnim.SetActive(false);
        Lock.SetActive(false);
        _isLocked = false;
    }

    /// <summary>
    /// Starts locked, so the button does nothing until Init or ChangeMechButton unlocks it.
    /// </summary>
    private bool _isLocked = true;
    public void LockMech()
    {
        gameObject.SetActive(true);
        fightingTime.SetActive(false);
        CDMask.SetActive(false);
        fightingAnim.SetActive(false);
        Lock.SetActive(true);
        _isLocked = true;
    }

    void Update()
    {        
        // Mech levels skip all timing here.
        if (BattleScene.Instance.isMechLevel)
        {
            return;
        }
        if (_isLocked)
        {
            return;
        }
        if (_existTime > 0)
        {
            _existTime -= Time.deltaTime;
            // The label shows whole seconds by truncation, e.g. 7.9 s left shows 7.
            fightingTime.GetComponent<UILabel>().text = ((int)_existTime).ToString();
        }

        // The alarm countdown decrements only while above 2 and stops after crossing it, so
        // OnAlarm runs once. Example: ExistTime 15 fires it about 13 s after the change; with
        // ExistTime of 2 or less it never fires.
        if (_alarmTime > 2)
        {
            _alarmTime -= Time.deltaTime;
            if (_alarmTime <= 2)
            {
                (mech as Mech).OnAlarm();
            }
        }

        if (CDMask.GetComponent<RollButton>().IsCanRoll())
        {
            fightingAnim.SetActive(true);
        }        
    }

    void OnClick()
    {
        // Routes to the instance registered on BattleUIController, so every click reaches that one
        // control.
        BattleUIController.Instance.mechControl.Click();
    }

    /// <summary>
    /// Click此方法
    /// </summary>
    public void Click()
    {
        if (_isLocked)
        {
            return;
        }
        if (BattleScene.Instance.isComplete)
        {
            return;
        }
        if (BattleScene.Instance.isBreaking)
        {
            return;
        }
        Character hero = BattleScene.Instance.hero;
        if (       
            hero.gameObject.activeSelf == false             
            || hero.Dying || hero.Freezed
            )
        {
            return;
        }
        // A mech that exists and has not exploded is still in play, so a second change is refused.
        if (mech != null)
        {            
            if (! (mech as Mech).isExploded)            
            {
                return;
            }            
        }
        // Levels with ID 0 or less ignore the use count and wait only for the cooldown.
        if (BattleScene.Instance.levelData.Id <= 0)
        {
            if (CDMask.GetComponent<RollButton>().IsCanRoll())
            {
                ChangeToMech();
            }
            return;
        }
        if (mechTime <= 0)
        {
            // Out of uses: opens the mech dialog instead of changing.
            DialogUIControl.Instance.ShowMech();
        }
        else
        {
            if (CDMask.GetComponent<RollButton>().IsCanRoll())
            {
                ChangeToMech();
                mechTime--;
                _mechCount++;
            }
        }
    }
    
    public void ChangeToMech()
    {
        // A positive remaining lifetime means a mech period is still running, so the call is
        // ignored.
        if (_existTime > 0) {
            return;
        }

        ChangeMechButton(true);
        // The current hero is captured before BattleScene's hero is replaced below; it is the
        // character that ChangeToHero restores.
        hero = BattleScene.Instance.hero;
        hero.ChangeState(HeroState.Other);
        heroScale = hero.transform.localScale;
        // The hero is hidden by zero scale and the Dying flag rather than by deactivation.
        hero.Dying = true;
        hero.transform.localScale = Vector3.zero;

        _existTime = mechData.ExistTime;//机甲的存在时间        
        // The alarm countdown starts from the full lifetime; Update decides when it fires.
        _alarmTime = _existTime;//机甲的报警时间

        GameObject mechObject = PoolManager.Instance.BorrowResource(mechData.PrefabPath);
        mechObject.SetActive(true);
        mech = mechObject.GetComponent<Character>();
        mech.id = mechData.Id;
        mech.Init(null);
        mech.lifeBar = BattleUIController.Instance.lifeBar;
        mech.UpdateLifeBar();        
        mech.AddExtraPrefab(PoolManager.TankAppearFilePath, (mech as Mech).appearCenter.localPosition, 0f, 0.6f);
        // Heavy mass and drag, with no gravity and fixed rotation, keep the mech from being pushed
        // around, falling or spinning.
        Rigidbody2D rigidbody2D = mechObject.AddMissingComponent<Rigidbody2D>();
        rigidbody2D.mass = 10000;
        rigidbody2D.drag = 100;
        rigidbody2D.fixedAngle = true;
        rigidbody2D.gravityScale = 0;

        // Read while BattleScene's hero is still the hero, so the mech appears where the hero
        // stood.
        mechObject.transform.localPosition = BattleScene.Instance.hero.transform.localPosition;
        
        mech.moveRange = hero.moveRange;
        
        BattleScene.Instance.hero = mech;
        
        
        Camera.main.GetComponent<CameraFollower>().target = BattleScene.Instance.hero.transform;
        BattleUIController.Instance.ChangeUI(false);
        // The main battery label starts from the ammo of the mech's first weapon.
        BattleUIController.Instance.mainBatteryCount.text = (mech as Mech).weapons[0].Ammo.ToString();
        
        AudioManager.PlaySound(mechData.ChangeSoundPath,0.1f);
    }

    /// <summary>
    /// mech.ExistTime == 0时TimeToHero
    /// </summary>
    public void ChangeToHero()
    {
        // Relies on hero and heroScale set by the previous ChangeToMech.
        hero.transform.localScale = heroScale;
        hero.Dying = false;
        // BattleScene's hero is still the mech here, so the hero reappears 0.1 above the mech
        // before being made BattleScene's hero again.
        hero.transform.localPosition = BattleScene.Instance.hero.transform.localPosition + new Vector3(0, 0.1f, 0);
        
        // Movement range and facing are copied back from the mech, so the hero continues where the
        // mech left off.
        hero.moveRange = mech.moveRange;
        hero.lifeBar = BattleUIController.Instance.lifeBar;
        hero.UpdateLifeBar();
        BattleScene.Instance.hero = hero;
        Hero _hero = hero as Hero;        
        _hero.UpdateWeapon();
        _hero.Flipped = mech.Flipped;
        _hero.OnOutMech();
        Camera.main.GetComponent<CameraFollower>().target = BattleScene.Instance.hero.transform;
        BattleUIController.Instance.ChangeUI(true);        
    }
    
    /// <summary>
    /// true shows the lifetime label in place of the cooldown mask; false shows the mask and starts
    /// the cooldown from mechData.CoolDown. Both paths unlock the button.
    /// </summary>
    public void ChangeMechButton(bool isFighting)
    {                
        if (isFighting)
        {
            fightingTime.SetActive(true);
            
            CDMask.SetActive(false);            
            fightingTime.GetComponent<UILabel>().text = _existTime.ToString();
        }
        else
        {
            fightingTime.SetActive(false);
            CDMask.SetActive(true);
            fightingAnim.SetActive(false);
            CDMask.GetComponent<RollButton>().StartRoll(mechData.CoolDown);
        }
        Lock.SetActive(false);
        _isLocked = false;
    }
           
    ///<summary>
    ///机甲爆炸
    ///</summary>
    public void MechExplosion(Transform mechTrans)
    {
        AudioManager.PlaySound(AudioManager.boomFilePath,0.1f);           
        GameObject explosion = PoolManager.Instance.BorrowResource(PoolManager.TankExplosionFilePath);
        BattleScene.Instance.enemiesRoot.AttachChild(explosion.transform);
        explosion.transform.localScale = Vector3.one;
        explosion.transform.localRotation = Quaternion.identity;
        explosion.transform.position = mechTrans.position;
        // The explosion goes back to the pool after one second through a coroutine run on this
        // component.
        StartCoroutine(CoroutineReturnResource(PoolManager.TankExplosionFilePath, explosion, 1f));
    }
     
    IEnumerator CoroutineReturnResource(string PrefabPath, GameObject go, float lastTime)
    {
        yield return new WaitForSeconds(lastTime);
        PoolManager.Instance.ReturnResource(PrefabPath, go);
    }
}
