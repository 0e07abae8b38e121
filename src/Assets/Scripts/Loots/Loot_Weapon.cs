/*
 * Weapon pickup shown as a pooled glow carrying the weapon's name and a shrunken copy of its
 * model. Start builds that display from the weapon data for weaponId, or marks the loot dying when
 * no data exists. Update holds off collection for pickUpDealy seconds. PickUp closes any running
 * guide, equips the weapon and opens guide zone 4 if it is unfinished.
 */
using UnityEngine;
using System;
public class Loot_Weapon : Loot {
    public int weaponId;
    public float pickUpDealy;


    /// <summary>
    /// Scales the weapon's AmmoCapacity by value and truncates: value 1.5 with capacity 30 gives
    /// 45.
    /// </summary>
    public int Ammo
    {
        get { return (int)(value * DataManager.Weapons.GetObject(weaponId).AmmoCapacity); }
    }
	
	protected override void Start ()
	{
		base.Start ();
		pickUpSound = AudioManager.WeaponSwitchFilePath;
		// This overrides any inspector value, so every pickup waits one second.
		pickUpDealy = 1;

		transform.DestroyAllChild ();

		WeaponData wd = DataManager.Weapons.GetObject(weaponId);
		if (wd != null)
		{
			Transform light = PoolManager.Instance.BorrowResource(PoolManager.WeaponLightFilePath).transform;
			transform.AttachChild(light, true);
			light.localPosition = Vector3.zero;
			light.localRotation = Quaternion.identity;
			light.localScale = Vector3.one;

			light.GetComponentInChildren<TextMesh>().text = wd.Name;
			GameObject go = PoolManager.Instance.BorrowResource("Prefab/Weapons/Boy/" + wd.PrefabName);
            go.name = wd.Id.ToString();
			Transform model = go.transform;
            light.GetChild(0).Find("Weapon").AttachChild(model, true);
			model.localPosition = Vector3.zero;
			model.localEulerAngles = new Vector3(0, 0,15);
			model.localScale = Vector3.one*0.004f;

		    // Resets every child's rotation so that only the 15-degree tilt on the model shows.
		    for (int i = 0; i < model.childCount; ++i)
		    {
		        model.GetChild(i).localRotation = Quaternion.identity;
		    }

            Weapon_Hero wh=go.GetComponent<Weapon_Hero>();
            if (wh != null)
            {
                wh.updateUI(wd);
            }
		    GuideUIControler.m_pIns.StartGuideZoneByID(24); 

		}else{
			_dying = true;
		}
	}

    protected override void Update()
    {
        if (pickUpDealy > 0)
        {
            pickUpDealy -= Time.deltaTime;
            return;
        }
        base.Update();    
    }
	
	protected override void PickUp()
	{
        if (GuideUIControler.m_pIns.currGuide != null)
        {
            GuideUIControler.m_pIns.ShowGuideOver();
        }
		if(value == 0) value = 1;
		Util.EquipWeaponInBattle (weaponId);
	    if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(4))
	    {
	        GuideUIControler.m_pIns.StartGuideZoneByID(4);
	    }
	}
}
