/*
 * Pooled shell fired on the player's side. Shows plays the fire sound, borrows an instance,
 * parents it under enemiesRoot and calls Init with direction, position and data. Touching any
 * non-Mech Character triggers OnExplosion. The explosion damages enemies in a box around m_Center,
 * spawns an effect and, after 0.5 s, returns both the effect and the shell to their pools.
 */
using UnityEngine;
using Jack.Utils;
using System.Collections;
using System.Collections.Generic;

public class MainBattery : SceneObject {
	protected bool Flipped;
    public Animator anim;
	public Transform m_Center;
    public float Damage = 100f;						//伤害
    public Vector2 DamageRange = new Vector2(3f, 2f);	    //伤害作用半径

    protected bool isExploded;
	protected MechWeaponData _mainBatteryData;

	/// <summary>
	/// Damage scales the data value by the battle buff: 100 with FightingBuff 0.2 becomes 120.
	/// m_Center is re-enabled because a previous explosion hid it.
	/// </summary>
	protected void Init (bool flipped, Vector3 pos, MechWeaponData mainBatteryData){
		_mainBatteryData = mainBatteryData;
		m_Center.gameObject.SetActive (true);
		Flipped = flipped;
		DamageRange = new Vector2 (mainBatteryData.RangeX, mainBatteryData.RangeY);
		Damage = mainBatteryData.Damage * (1 + BattleScene.Instance.FightingBuff);

		transform.position = pos;
		// A negative x scale mirrors the shell for the flipped direction.
		transform.localScale = new Vector3 (Flipped ? -1 : 1, 1, 1);
		isExploded = false;
	}

    public static GameObject Shows(bool Flipped, Vector3 pos, MechWeaponData mainBatteryData)
    {
		AudioManager.PlaySound(mainBatteryData.FireSoundPath, 0.1f);
		GameObject mainBatteryGo = PoolManager.Instance.BorrowResource(PoolManager.MainBatteryFilePath);
		BattleScene.Instance.enemiesRoot.AttachChild(mainBatteryGo.transform, true);
		mainBatteryGo.GetComponent<MainBattery>().Init(Flipped, pos, mainBatteryData);

		return mainBatteryGo;
    }

    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
        Character c = coll.gameObject.GetComponent<Character>();
		if (c != null && ! (c is Mech))
        {                                              
			OnExplosion ();
        }
    }

	public virtual void OnExplosion(){
		// isExploded makes the blast run once per launch. The return coroutine clears it so the
		// pooled instance can explode again.
		if (isExploded)
			return;
		isExploded = true;

		AudioManager.PlaySound (_mainBatteryData.HitSoundPath);
		BattleScene.Instance.ShakeScreen (0, 0.07f, 0.87f, 5);

		Character[] characterList = BattleScene.Instance.GetEnemies();
		foreach (Character character in characterList)
		{
			if(character.Dying) continue;
			if(character.CompareTag("Fence")) continue;
			
			// The area is a box, not a circle: each axis may differ from the centre by up to its
			// own DamageRange component.
			Vector3 delta = character.transform.position - m_Center.position;
			if (Mathf.Abs (delta.x) <= DamageRange.x && Mathf.Abs (delta.y) <= DamageRange.y)
			{
				float lifeDamage = character.lifeMax * UnityEngine.Random.Range (0.48f, 0.52f);

				if(character is Zombie){
					if(character.defenceType == (int)CharacterDefenceType.Armor){//防雷怪
						lifeDamage *= 0.1f;
					}
				}
				// Worked case: lifeMax 1000 and a roll of 0.5 give 500, which armored zombies cut
				// to 50. Adding Damage 100 gives 600 (or 150). This is multiplied by
				// comboDamageScale and then by 0.7 in gold quests, so 600 becomes 420 at scale 1.
				float extraDamage = (lifeDamage + this.Damage) * BattleScene.Instance.comboDamageScale;

				if(BattleScene.Instance.quest.objectives is QuestObjective_Gold)
					extraDamage *= 0.7f;

				character.TakeDamage(extraDamage);
				BattleUIController.Instance.combo.AddCombo();
			}
		}
		
		GameObject explosionGo = PoolManager.Instance.BorrowResource (PoolManager.TankExplosionFilePath);
		BattleScene.Instance.enemiesRoot.AttachChild(explosionGo.transform, false);
		explosionGo.transform.localScale = Vector3.one;
		explosionGo.transform.localRotation = Quaternion.identity;
		explosionGo.transform.position = m_Center.position;
		m_Center.gameObject.SetActive (false);
		StartCoroutine (CoroutineReturnResource (explosionGo, 0.5f));
	}

	protected virtual IEnumerator CoroutineReturnResource(GameObject explosionGo, float lastTime){
		yield return new WaitForSeconds (lastTime);
		isExploded = false;

		PoolManager.Instance.ReturnResource (PoolManager.TankExplosionFilePath, explosionGo);
		PoolManager.Instance.ReturnResource (PoolManager.MainBatteryFilePath, gameObject);
	}
}
