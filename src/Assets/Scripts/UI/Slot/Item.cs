/*
 * Holds one reward on a slot reel: type, extra id, amount, weight and optional text, built from a
 * SlotData row or from explicit values. InitUI clones a template row under a parent at a vertical
 * offset and activates the child named after the reward type. It writes "x" plus the amount into
 * that child's label. For heroes, mechs and weapons and their fragments, it also attaches a head
 * or icon prefab under the child's "Root" node. Slot creates these items and calls InitUI once per
 * reel position.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
    public Item_Type Type;
    public int ExtraData;
    public int Num;
    public float Probability;
    public string Text;

    public Item(SlotData s)
    {
        // The data row's integer type is cast straight to Item_Type. Text is left unset by this
        // constructor.
        Type = (Item_Type)s.Type;
        ExtraData = s.ExtraData;
        Num = s.Amount;
        // This is a raw weight here. Slot later divides it by the total of all weights on the
        // reel.
        Probability = s.Probability;
    }

    public Item(Item_Type type, int extraData, int num, float probability, string text)
    {
        Type = type;
        ExtraData = extraData;
        Num = num;
        Probability = probability;
        Text = text;
    }

    /// <summary>
    /// pos is the local y offset inside parent. Each call instantiates a fresh copy of the
    /// template, so one Item can appear several times on a reel.
    /// </summary>
    public virtual void InitUI(Transform item_Transform, Transform parent, int pos)
    {
        Transform item = (Transform)GameObject.Instantiate(item_Transform);
        item.parent = parent;
        item.localPosition = new Vector3(0, pos, 0);
        item.localScale = Vector3.one;
        UILabel Label = null;
        string SlotName = string.Empty;

        switch (Type)
        {
            case Item_Type.Gold: SlotName = "SlotGold"; break;
            case Item_Type.Gem: SlotName = "SlotGem"; break;
            case Item_Type.CharacterFragment: SlotName = "SlotCharacterFragment"; break;
            case Item_Type.WeaponFragment: SlotName = "SlotWeaponFragment"; break;
            case Item_Type.Medical: SlotName = "SlotMedical"; break;
            case Item_Type.Grenade: SlotName = "SlotGrenade"; break;
            case Item_Type.Character: SlotName = "SlotCharacter"; break;
            case Item_Type.Weapon: SlotName = "SlotWeapon"; break;
            case Item_Type.Mech: SlotName = "SlotMech"; break;
            case Item_Type.MechFragment: SlotName = "SlotMechFragment"; break;
                
            // Types without their own visual fall back to the gold row with a warning, so the reel
            // still shows something.
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                SlotName = "SlotGold";
                break;
        }
        Transform child = item.SetChildActive(SlotName);
        Label = child.GetComponent<UILabel>();
        // The activated child may have no label, in which case the amount is simply not shown.
        if (Label != null)
        {
            Label.text = "x" + Num;
        }

        // Gold, Gem, Medical and Grenade have no case here, so they show only the amount label.
        switch (Type)
        {
            case Item_Type.CharacterFragment:
                {
                    // For fragments, ExtraData holds a fragment id, and FragmentUtils reduces it
                    // to the base hero id used for the lookup.
                    int baseId = FragmentUtils.GetFragmentBaseID(ExtraData);
                    HeroData hero = DataManager.Heroes.GetObject(baseId);
                    // Hero heads come from PoolManager, while mech and weapon visuals below are
                    // instantiated.
                    GameObject prefab = PoolManager.Instance.BorrowResource(hero.PrefabHeadPath);
                    child.FindChild("Root").AttachChild(prefab.transform, true);
                    prefab.transform.localScale = Vector3.one;
                    foreach (UI2DSprite sprite in prefab.GetComponentsInChildren<UI2DSprite>())
                    {
                        // Raising each sprite's depth by 4 makes the attached head draw above the
                        // row's own widgets.
                        sprite.depth = sprite.depth + 4;
                    }
                } break;
            case Item_Type.MechFragment:
                {
                    int baseId = FragmentUtils.GetFragmentBaseID(ExtraData);
                    MechData mech = DataManager.Mechs.GetObject(baseId);
                    GameObject prefab = GameObject.Instantiate(mech.HeadPrefab) as GameObject;
                    child.FindChild("Root").AttachChild(prefab.transform, true);
                    prefab.transform.localScale = Vector3.one;
                    foreach (UI2DSprite sprite in prefab.GetComponentsInChildren<UI2DSprite>())
                    {
                        sprite.depth = sprite.depth + 4;
                    }
                } break;
            case Item_Type.WeaponFragment:
                {
                    int baseId = FragmentUtils.GetFragmentBaseID(ExtraData);
                    WeaponData weapon = DataManager.Weapons.GetObject(baseId);

                    GameObject prefab = GameObject.Instantiate(weapon.IconPrefab) as GameObject;
                    child.FindChild("Root").AttachChild(prefab.transform, true);

                    foreach (UI2DSprite sprite in prefab.GetComponentsInChildren<UI2DSprite>())
                    {
                        sprite.depth = sprite.depth + 4;
                    }

                    // The "Which" node activates the child named after the fragment's number from
                    // GetWhichFragment.
                    Transform bg = child.FindChild("Which");
                    bg.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
                } break;
            case Item_Type.Character:
                {
                    HeroData hero = DataManager.Heroes.GetObject(ExtraData);
                    GameObject prefab = PoolManager.Instance.BorrowResource(hero.PrefabHeadPath);
                    child.FindChild("Root").AttachChild(prefab.transform, true);
                    prefab.transform.localScale = Vector3.one;
                    foreach (UI2DSprite sprite in prefab.GetComponentsInChildren<UI2DSprite>())
                    {
                        sprite.depth = sprite.depth + 4;
                    }
                } break;
            case Item_Type.Mech:
                {
                    MechData mech = DataManager.Mechs.GetObject(ExtraData);
                    GameObject prefab = GameObject.Instantiate(mech.HeadPrefab) as GameObject;
                    child.FindChild("Root").AttachChild(prefab.transform, true);
                    prefab.transform.localScale = Vector3.one;
                    foreach (UI2DSprite sprite in prefab.GetComponentsInChildren<UI2DSprite>())
                    {
                        sprite.depth = sprite.depth + 4;
                    }
                } break;
            case Item_Type.Weapon:
                {
                    WeaponData weapon = DataManager.Weapons.GetObject(ExtraData);
                    GameObject prefab = GameObject.Instantiate(weapon.IconPrefab) as GameObject;
                    child.FindChild("Root").AttachChild(prefab.transform, true);
                    foreach (UI2DSprite sprite in prefab.GetComponentsInChildren<UI2DSprite>())
                    {
                        sprite.depth = sprite.depth + 4;
                    }
                } break;
        }
    }

    public override string ToString()
    {
        // The Id slot is always printed empty, since Item has no id field.
        return string.Format("[Item: Id={0}, Type={1}, ExtraData={2}, Amount={3}, Probability={4}]", 
		                     string.Empty, Type, ExtraData, Num, Probability);
    }
}
