using UnityEngine;

/// <summary>
/// Zombie that repeats a move sound while attack-moving and publishes a Kill event with itself on
/// each attack while not dying.
/// </summary>
public class SmallRobots : Zombie
{
	public AudioClip MoveSound;

	float TempDelay;
	
	public override void UpdateAttackMove ()
	{
		base.UpdateAttackMove ();

		// TempDelay starts at 0 and is lowered after this check, so the first sound plays on the
		// second call and then repeats each clip length; with no clip, a huge delay stops retries.
		if(TempDelay < 0)
		{
			if(MoveSound != null)
			{
				TempDelay = MoveSound.length;
				AudioManager.PlaySound(MoveSound);
			}
			else
			{
				TempDelay = 10000000f;
			}
		}

		TempDelay -= Time.deltaTime;
	}

	public override void OnAttack ()
	{
		base.OnAttack ();

		if(!Dying)
		{
			BattleScene.Instance.EventBus.listeners(EventBus.EventType.Kill, this);
		}

		
	}
}
