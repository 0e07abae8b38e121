/*
 * Roadblock variant whose InitData repeats the base loading step for step: it throws on missing
 * data, then sets defence, level-scaled life, sounds and prefab scale.
 */
using UnityEngine;

public class Roadblock_CarSpawn : Roadblock 
{
	public override void InitData ()
	{
		if(applyData)
		{
			ZombieData data = DataManager.Zombies.GetObject(id);
			if(data == null)
			{
				throw new UnityException("Can't find zombie data by id:" + id);
			}
			
			defenceType = data.DefenceType;
			
			// Life
			float lifeScale = 1;
			
			if(BattleScene.Instance != null && data.LevelControl)
			{
				lifeScale = BattleScene.Instance.levelData.LifeScale;
			}
			lifeMax = data.LifeMax * lifeScale;
			
			// Sound
			hitSound = data.HurtSoundPath;
			dieSound = data.DieSoundPath;
			
			// Scale
			transform.localScale = defaultlocalScale * data.PrefabScale;
		}
	}
}
