/*
 * Mech weapon row that adds no columns to WeaponSimpleData.
 */
using UnityEngine;

public class MechWeaponData : WeaponSimpleData
{
	public MechWeaponData()
	{
	}
}
