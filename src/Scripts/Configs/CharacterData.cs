/*
 * Per-character stats and asset paths read from CSV by CsvData, each tagged property bound to the
 * header with the same name.
 */
using UnityEngine;

public class CharacterData
{
	public CharacterData()
	{
	}

	[CsvColumn]
	public int Id { get; set; }
	[CsvColumn]
	public string Name { get; set; }
	
	
	[CsvColumn]
	public int DefenceType { get; set; }

	[CsvColumn]
	public float LifeMax { get; set; }

	[CsvColumn]
	public float MoveSpeed { get; set; }
	
	[CsvColumn]
	public string HurtSoundPath { get; set; }
	
	[CsvColumn]
	public string AttackSoundPath {get;set;}
	

	[CsvColumn]
	public string DieSoundPath {get;set;}
	
	[CsvColumn]
	public float FreezeTimeScale {get;set;}
	
	[CsvColumn]
	public float KnockDistanceScale {get;set;}
	[CsvColumn]
	public float PrefabScale {get;set;}
	/// <summary>
	/// Declared as string, so the cell text is stored as written and is not split into an array.
	/// </summary>
	[CsvColumn]
	public string ZombieStateId {get;set;}
	[CsvColumn]
	public string StateTriggers {get;set;}
};
