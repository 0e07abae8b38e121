/*
 * Gatling soldier that raises a shield for 3 seconds the first time a hit leaves it alive at or
 * below half life. _canShield limits this to once per InitData.
 */
using UnityEngine;

/// <summary>
/// 加特林士兵
/// </summary>
public class Soldier_Gatlin : Soldier
{
	private bool _canShield = true;
	private float _shieldTime = 3f;

	public override void InitData ()
	{
		base.InitData();
		_canShield = true;
	}
	
	public override bool TakeDamage (float damage, int attackType = 0, bool ignoreArmor = false)
	{
		if(base.TakeDamage(damage, attackType, ignoreArmor))
		{
			if(Dying)
			{
				return true;
			}

			// Example: with lifeMax 200, a hit that leaves life at 100 gives 0.5 and raises the
			// shield. Later hits skip this until InitData sets _canShield true again.
			if(_canShield && life / lifeMax <= 0.5f)
			{
				isShield = true;
				_canShield = false;
				// isShield is cleared in the callback passed to AddExtraPrefab along with the
				// _shieldTime duration.
				AddExtraPrefab(PoolManager.shieldFilePath, Vector3.zero, 0f, _shieldTime, null, () =>
				               {
					isShield = false;
				}); 
				AudioManager.PlaySound(AudioManager.shieldSoundFilePath, 0.1f);
			}

			return true;
		}
		else
		{
			return false;
		}
	}
}
