/*
 * Zombie-fired variant of the shell, drawn from its own pool path. It flips the direction it is
 * given and explodes on any non-Zombie Character. It deals the flat Damage, with no life-based
 * part, combo or quest scaling, to every non-dying, non-fence, non-zombie character from
 * GetEnemies inside the box. The hero is also damaged when in range.
 */
using UnityEngine;
using Jack.Utils;
using System.Collections;
using System.Collections.Generic;

public class MainBattery_Zombie : MainBattery {

	public static GameObject Show (bool Flipped, Vector3 pos, MechWeaponData mainBatteryData)
	{
		AudioManager.PlaySound (mainBatteryData.FireSoundPath, 0.1f);
		GameObject mainBatteryGo = PoolManager.Instance.BorrowResource (PoolManager.MainBatteryZombieFilePath);
		BattleScene.Instance.enemiesRoot.AttachChild (mainBatteryGo.transform, true);
		// Passes the inverse of Flipped, so the same flag points this shell the opposite way from
		// the player's.
		mainBatteryGo.GetComponent<MainBattery_Zombie> ().Init (!Flipped, pos, mainBatteryData);

		return mainBatteryGo;
	}

	protected override void OnTriggerEnter2D (Collider2D coll){
		Character c = coll.gameObject.GetComponent<Character>();
		if (c != null && ! (c is Zombie))
        {                                              
			OnExplosion ();
        }
	}

	public override void OnExplosion(){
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
			if(character is Zombie) continue;
			
			Vector3 delta = character.transform.position - m_Center.position;
			if (Mathf.Abs (delta.x) <= DamageRange.x && Mathf.Abs (delta.y) <= DamageRange.y)
			{
				character.TakeDamage(Damage);
			}
		}

		// The hero is tested on its own after the enemy loop, using the same box check.
		Vector3 cDelta = BattleScene.Instance.hero.transform.position - m_Center.position;
		if (Mathf.Abs (cDelta.x) <= DamageRange.x && Mathf.Abs (cDelta.y) <= DamageRange.y)
		{
			BattleScene.Instance.hero.TakeDamage(Damage);
		}
		
		GameObject explosionGo = PoolManager.Instance.BorrowResource (PoolManager.TankExplosionFilePath);
		BattleScene.Instance.enemiesRoot.AttachChild(explosionGo.transform, false);
		explosionGo.transform.localScale = Vector3.one;
		explosionGo.transform.localRotation = Quaternion.identity;
		explosionGo.transform.position = m_Center.position;
		m_Center.gameObject.SetActive (false);
		StartCoroutine (CoroutineReturnResource (explosionGo, 0.5f));
	}

	/// <summary>
	/// Returns to MainBatteryZombieFilePath, the path Show borrowed from, rather than the base
	/// class's path.
	/// </summary>
	protected override IEnumerator CoroutineReturnResource(GameObject explosionGo, float lastTime){
		yield return new WaitForSeconds (lastTime);
		isExploded = false;
		
		PoolManager.Instance.ReturnResource (PoolManager.TankExplosionFilePath, explosionGo);
		PoolManager.Instance.ReturnResource (PoolManager.MainBatteryZombieFilePath, gameObject);
	}
}
