/*
 * Builds the slot view for one daily award item. InitUI places the slot transform at a vertical
 * offset and turns on the child prefab that matches the item type. For hero and weapon awards,
 * whole or fragment, it then attaches an icon under that child's "Root" node. Fragment awards find
 * the owning hero or weapon through the base ID that FragmentUtils derives from ExtraData, while
 * whole awards use ExtraData as the ID directly.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class DailyAwardsItem : Item
{
    public DailyAwardsItem(SlotData s)
        : base(s)
    {
    }

    /// <summary>
    /// Passes every award field straight to Item; of these, InitUI reads only Type and ExtraData.
    /// </summary>
    public DailyAwardsItem(Item_Type type, int extraData, int num, float probability, string text)
        : base(type, extraData, num, probability, text)
    { 
    }

    public override void InitUI(Transform item_Transform, Transform parent, int pos)
    {
        // Only y comes from pos, so callers lay slots out in a column; scale and rotation are
        // forced to identity.
        item_Transform.localPosition = new Vector3(0, pos, 0);
        item_Transform.localScale = Vector3.one;
        item_Transform.localRotation = Quaternion.identity;
        
        var prefabName = string.Empty;
        switch (Type)
        {
            case Item_Type.Gold: prefabName = "SlotGold"; break;
            case Item_Type.Gem: prefabName = "SlotGem"; break;
            case Item_Type.CharacterFragment: prefabName = "SlotCharacterFragment"; break;
            case Item_Type.WeaponFragment: prefabName = "SlotWeaponFragment"; break;
            case Item_Type.Medical: prefabName = "SlotMedical"; break;
            case Item_Type.Grenade: prefabName = "SlotGrenade"; break;
            case Item_Type.Character: prefabName = "SlotCharacter"; break;
            case Item_Type.Weapon: prefabName = "SlotWeapon"; break;
            // An unrecognized type still renders, using the gold slot after logging a warning, so
            // it shows as gold rather than as nothing.
            default: Debug.LogWarning("UnKnown Slot Type:" + Type); prefabName = "SlotGold"; break;
        }

        // The transform that SetChildActive returns is searched by every icon lookup below, so
        // each slot prefab needs a "Root" child, and weapon fragments also need "Which".
        var itemActiveTransform = item_Transform.SetChildActive(prefabName);

        switch (Type)
        {
            case Item_Type.CharacterFragment:                    
                int fragmentBaseId = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData heroData = DataManager.Heroes.GetObject(fragmentBaseId);
                // Hero heads are borrowed from the pool, while the weapon icons below are
                // instantiated fresh; scale is forced to one on the borrowed head.
                GameObject icon = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
                itemActiveTransform.FindChild("Root").AttachChild(icon.transform, true);
                icon.transform.localScale = Vector3.one;
                                    
                foreach (var sprite in icon.GetComponentsInChildren<UI2DSprite>())
                {
                    // Raising every sprite depth by 4 draws the icon above the slot's own sprites.
                    sprite.depth += 4;
                }                    
                break;

            case Item_Type.WeaponFragment:                                       
                int wfragmentBaseId = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData weaponData = DataManager.Weapons.GetObject(wfragmentBaseId);                  
                GameObject icon1 = (GameObject)GameObject.Instantiate(weaponData.IconPrefab);
                itemActiveTransform.FindChild("Root").AttachChild(icon1.transform, true);

                foreach (var sprite in icon1.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }

                Transform whichTransform = itemActiveTransform.FindChild("Which");
                // Turns on the child of "Which" whose name is the fragment index as text, e.g.
                // index 2 enables the child named "2".
                whichTransform.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
                break;

            case Item_Type.Character:
                HeroData heroData1 = DataManager.Heroes.GetObject(ExtraData);
                GameObject icon2 = PoolManager.Instance.BorrowResource(heroData1.PrefabHeadPath);
                itemActiveTransform.FindChild("Root").AttachChild(icon2.transform, true);
                icon2.transform.localScale = Vector3.one;

                foreach (var sprite in icon2.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }
                break;

            case Item_Type.Weapon:
                WeaponData weaponData1 = DataManager.Weapons.GetObject(ExtraData);
                GameObject icon3 = (GameObject)GameObject.Instantiate(weaponData1.IconPrefab);
                itemActiveTransform.FindChild("Root").AttachChild(icon3.transform, true);

                foreach (var sprite in icon3.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 4;
                }                    
                break;
            // Gold, gem, medical and grenade slots add no icon; the activated prefab alone shows
            // them.
            default:
                break;
        }
    }
}
