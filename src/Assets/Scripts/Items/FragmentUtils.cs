/*
 * Static helpers for fragment ids and the saved fragment collections. A fragment id packs a base
 * item id and a piece number as baseID * 100 + piece, so 1203 is piece 3 of item 12. AddFragment
 * and the Get methods read and write dictionaries in GameRunningData.Instance. BuildByFragment
 * spends collected fragments to grant the full item.
 */
using UnityEngine;
using System.Collections.Generic;

public class FragmentUtils
{
    public static string GetFragmentName(Fragment_Type type, int FragmentID)
    {
        // An unknown type returns an empty name.
        string name = string.Empty;
        switch (type)
        {
            case Fragment_Type.Hero:
                HeroData hero = DataManager.Heroes.GetObject(GetFragmentBaseID(FragmentID));
                name = hero.Name + GlobalText.HeroFragmentName;
                break;
            case Fragment_Type.Weapon:
                WeaponData weapon = DataManager.Weapons.GetObject(GetFragmentBaseID(FragmentID));
                // Weapon names also append the piece number.
                name = weapon.Name + GlobalText.WeaponFragmentName + GetWhichFragment(FragmentID);
                break;
            case Fragment_Type.Mech:
                MechData mech = DataManager.Mechs.GetObject(GetFragmentBaseID(FragmentID));
                name = mech.Name + GlobalText.HeroFragmentName;
                break;
        }
        return name;
    }

    public static int GetFragmentIDByHeroMechID(int heroID)
    {
        // Gives the first fragment id of a hero or mech: original id 7 becomes 701.
        return (Util.GetOriginalID(heroID) * 100) + 1;
    }

    public static int GetFragmentBaseID(int FragmentID)
    {
        return (FragmentID / 100);
    }

    public static int GetWhichFragment(int FragmentID)
    {
        return FragmentID % 100;
    }

    public static void AddFragment(Fragment_Type type, int FragmentID, int Amount)
    {
        // Each branch looks up the stored Fragment or creates one, then removes and re-adds it
        // under the same key. This way a new record is stored and an existing one is written back.
        int ID = GetFragmentBaseID(FragmentID);
        switch (type)
        {
            case Fragment_Type.Hero:
                Fragment hero;
                if (!GameRunningData.Instance.HeroFragments.TryGetValue(ID, out hero))
                {
                    hero = new Fragment(Fragment_Type.Hero, ID);
                }
                hero.AddHeroFragment(FragmentID, Amount);
                GameRunningData.Instance.HeroFragments.Remove(ID);
                GameRunningData.Instance.HeroFragments.Add(ID, hero);
                break;
            case Fragment_Type.Weapon:
                Fragment weapon;
                if (!GameRunningData.Instance.WeaponFragments.TryGetValue(ID, out weapon))
                {
                    weapon = new Fragment(Fragment_Type.Weapon, ID);
                }
                weapon.AddWeaponFragment(FragmentID);
                GameRunningData.Instance.WeaponFragments.Remove(ID);
                GameRunningData.Instance.WeaponFragments.Add(ID, weapon);
                break;
            case Fragment_Type.Mech:
                Fragment mech;
                // Mech records are kept in the HeroFragments dictionary under their base id.
                if (!GameRunningData.Instance.HeroFragments.TryGetValue(ID, out mech))
                {
                    mech = new Fragment(Fragment_Type.Mech, ID);
                }
                mech.AddMechFragment(FragmentID, Amount);
                GameRunningData.Instance.HeroFragments.Remove(ID);
                GameRunningData.Instance.HeroFragments.Add(ID, mech);
                break;
        }
        // Save runs on every call, including unknown types.
        GameRunningData.Save();
    }
    public static int[] GetWeaponFragment(int id)
    {
        // The id is reduced to its original id. When nothing is stored, the values of a fresh
        // record are returned (four zeros here, 0 for the counts), and that record is not saved.
        int ID = Util.GetOriginalID(id);
        Fragment fragment;
        if (!GameRunningData.Instance.WeaponFragments.TryGetValue(ID, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Weapon, ID);
        }
        return fragment.WeaponFragmentNum;
    }

    public static int GetHeroFragment(int id)
    {
        int ID = Util.GetOriginalID(id);
        Fragment fragment;

        if (!GameRunningData.Instance.HeroFragments.TryGetValue(ID, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Hero, ID);
        }
        return fragment.HeroFragmentNum;
    }

    public static int GetMechFragment(int id)
    {
        int ID = Util.GetOriginalID(id);
        Fragment fragment;
        if (!GameRunningData.Instance.HeroFragments.TryGetValue(ID, out fragment))
        {
            fragment = new Fragment(Fragment_Type.Mech, ID);
        }
        return fragment.MechFragmentNum;
    }

    public static bool BuildByFragment(Fragment_Type type,int baseId)
    {
        int ID = Util.GetOriginalID(baseId);
        bool canBuild = false;
        switch (type)
        {
            case Fragment_Type.Hero:
                // A hero is built once the stored count reaches FragmentTotal. The total is spent
                // by adding a negative amount, so 35 fragments with a total of 30 leave 5. Then
                // the hero is granted and the unlock is logged.
                int heroFragments = GetHeroFragment(ID);
                HeroData hero = DataManager.Heroes.GetObject(ID);
                if (hero.FragmentTotal > heroFragments)
                {
                    canBuild = false;
                }
                else
                {
                    FragmentUtils.AddFragment(Fragment_Type.Hero, FragmentUtils.GetFragmentIDByHeroMechID(hero.Id), -hero.FragmentTotal);
                    Util.GetItem(Item_Type.Character, ID, 1, true);
					//数据收集 解锁角色
					CollectInfoManager.CollectUnlockRole(new string[]{ID.ToString()});
                    canBuild = true;
                }
                break;
            case Fragment_Type.Weapon:
                int[] weaponFragments = GetWeaponFragment(ID);
                bool allCollected = true;
                // A weapon needs all four slots set, and its whole record is then removed rather
                // than reduced.
                for (int i = 0; i < weaponFragments.Length; i++)
                {
                    if (weaponFragments[i] == 0)
                    {
                        allCollected = false;
                        break;
                    }
                }
                if (allCollected)
                {
                    GameRunningData.Instance.WeaponFragments.Remove(ID);
                    Util.GetItem(Item_Type.Weapon, ID, 1, true);
					//数据收集 解锁武器
					CollectInfoManager.CollectUnlockWeapon(new string[]{ID.ToString()});
                }
                canBuild = allCollected;
                break;
            case Fragment_Type.Mech:
                // Mechs are checked and spent through the hero fragment calls, using the mech's
                // own FragmentTotal.
                int mechFragments = GetHeroFragment(ID);
                MechData mech = DataManager.Mechs.GetObject(ID);
                if (mech.FragmentTotal > mechFragments)
                {
                    canBuild = false;
                }
                else
                {
                    FragmentUtils.AddFragment(Fragment_Type.Hero, FragmentUtils.GetFragmentIDByHeroMechID(mech.Id), -mech.FragmentTotal);
                    Util.GetItem(Item_Type.Character, ID, 1, true);
                    CollectInfoManager.CollectUnlockRole(new string[]{ID.ToString()});
                    canBuild = true;
                }
                break;
            default:
				canBuild = false;
                break;
        }
        // True only when an item was built.
        return canBuild;
    }
}
