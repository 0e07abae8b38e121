/*
 * Weapon slot button on the HUD whose inherited value is the hero's weapon slot index. Start
 * builds the slot from that weapon's data. Update rebuilds it when the slot's weapon changes,
 * highlights the slot the hero has equipped and writes the ammo text. Releasing a usable slot
 * calls OnClick on the SwitchButton two levels up.
 */
using UnityEngine;
using System;

public class SelectWeaponButton : InputAxisButton {

    public UILabel ammoInfo;
    public bool optional;

    private int weaponId = 0;
    private UI2DSprite _bg;    
    public Sprite[] m_bgSprites;

    private bool _selectable;
    public Sprite select;
    public Sprite unSelect;
    private WeaponData weapon;
    public WeaponLevel _weaponLevel;    
    void Start()
    {
        _bg = GetComponent<UI2DSprite>();
        weapon = BattleScene.Instance.GetHero().GetWeaponData((int)this.value);
        // An empty slot cannot be selected; optional slots also hide their background.
        if (weapon == null)
        {
            _selectable = false;
            if (optional)
            {
                _bg.enabled = false;
            }
            ammoInfo.text = string.Empty;

            _weaponLevel.gameObject.SetActive(false);
            return;
        }

        _bg.enabled = true;
        _selectable = true;
        GameObject item = (GameObject)GameObject.Instantiate(weapon.IconPrefab);
        base.transform.Find("Weapons").DestroyAllChild();
        base.transform.Find("Weapons").AttachChild(item.transform);
        item.transform.localScale = item.transform.localScale*1f;
        item.transform.localEulerAngles = Vector3.zero;
        _weaponLevel.UpdateLevel(weapon.Id, 30);        

        // Quality is 1-based, so quality 1 uses m_bgSprites[0] as the unselected background.
        unSelect = m_bgSprites[weapon.Quality - 1];
    }

    void Update()
    {
        int index = (int)this.value;
        
        BattleWeapon battleWeapon = BattleScene.Instance.GetHero().weapons[index];
        // Nothing is updated until the slot holds a weapon with a nonzero ID.
        if (battleWeapon == null || battleWeapon.WeaponId == 0)
        {
            return;
        }
        if (!_selectable)
        {
            Start();
            return;
        }
        // weaponId starts at 0, so the first frame with a weapon reruns Start and records its ID;
        // later swaps rebuild the same way.
        if (weaponId != battleWeapon.WeaponId)
        {
            Start();
            weaponId = battleWeapon.WeaponId;
            return;
        }
        if (BattleScene.Instance.GetHero().weaponIndex == index)
        {
            if (!_bg.sprite2D.Equals(select))
            {
                _bg.sprite2D = select;
            }
        }
        else
        {
            if (!_bg.sprite2D.Equals(unSelect))
            {
                _bg.sprite2D = unSelect;
            }
        }
               
        
        // Negative capacity shows no text, and zero capacity shows the unlimited label.
        if (weapon.AmmoCapacity < 0)
        {
            ammoInfo.text = string.Empty;
        }
        else if (weapon.AmmoCapacity == 0)
        {
            ammoInfo.text = "无限";
        }
        else
        {
            WeaponData w = DataManager.Weapons.GetObject(weaponId);
            int ammo = w.AmmoCapacity;
            int bulletCount = battleWeapon.Ammo;
            int ammoBox = battleWeapon.AmmoBox;
            // Shows loaded rounds over reserve, where reserve is capacity times (boxes - 1):
            // capacity 30, 12 loaded and 3 boxes gives "12/60".
            ammoInfo.text = bulletCount.ToString() + "/" + ammo * (ammoBox - 1);                        
        }
    }

    public override void Release()
    {
        if (!_selectable)
        {
            return;
        }
        base.Release();
        base.transform.parent.parent.GetComponent<SwitchButton>().OnClick();
    }

    public override void Press()
    {
        // Unusable slots ignore presses, so they never write to SimInput.
        if (!_selectable)
        {
            return;
        }
        base.Press();
    }
}
