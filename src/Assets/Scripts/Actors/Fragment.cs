/*
 * Serializable record of one item's collected fragments, keyed by BaseID. Hero and mech fragments
 * are counts, while weapon fragments are four slots, each set to 1 once that piece is owned. Each
 * Add method checks that the fragment id matches this record's type and BaseID. When it does not,
 * the method logs an error and changes nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class Fragment
{
    public Fragment_Type Type;
    public int BaseID;
    public int HeroFragmentNum;
    public int MechFragmentNum;

    public int[] WeaponFragmentNum;

    public Fragment(Fragment_Type type ,int baseID)
    {
        Type = type;
        BaseID = baseID;
        HeroFragmentNum = 0;
        MechFragmentNum = 0;
        // Four weapon slots, matched to piece numbers 1 to 4 from GetWhichFragment.
        WeaponFragmentNum = new int[4];
        for(int i = 0; i < WeaponFragmentNum.Length; i++)
        {
            WeaponFragmentNum[i] = 0;
        }
    }

    public void AddWeaponFragment(int fragmentID)
    {
        if (Type.Equals(Fragment_Type.Weapon))
        {
            // The last two digits pick the slot: fragment id 1203 gives slot 3 - 1 = 2, with base
            // id 12.
            int i = FragmentUtils.GetWhichFragment(fragmentID) - 1;
            if (i > 3)
            {
                UnityEngine.Debug.LogError("This is Error Weapon Fragment" + fragmentID);
                return;
            }
            int baseID = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (baseID != BaseID)
            {
                UnityEngine.Debug.LogError("This is not this Weapon's Fragment:BaseID:"+ BaseID + " fragmentID:"+ fragmentID);
                return;
            }
            // Weapon slots are flags, so adding the same piece twice leaves it at 1.
            WeaponFragmentNum[i] = 1;
        }
        else
        {
            UnityEngine.Debug.LogError("This is not Weapon Fragment");
        }
    }
    public void AddHeroFragment(int fragmentID, int Amount)
    {
        if (Type.Equals(Fragment_Type.Hero))
        {
            int baseID = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (baseID != BaseID)
            {
                UnityEngine.Debug.LogError("This is not this Hero's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
                return;
            }
            // Amount may be negative, since FragmentUtils passes minus the total when spending
            // fragments.
            HeroFragmentNum += Amount;
        }
        else
        {
            UnityEngine.Debug.LogError("This is not Hero Fragment");
        }
    }
    public void AddMechFragment(int fragmentID, int Amount)
    {
        if (Type.Equals(Fragment_Type.Mech))
        {
            int baseID = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (baseID != BaseID)
            {
                UnityEngine.Debug.LogError("This is not this Hero's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
                return;
            }
            // Same rule as heroes: a negative Amount spends fragments.
            MechFragmentNum += Amount;
        }
        else
        {
            UnityEngine.Debug.LogError("This is not Hero Fragment");
        }
    }
    
}
