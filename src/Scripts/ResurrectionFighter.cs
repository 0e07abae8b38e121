/*
 * Plays a fighter fly-over followed by a timed bomb run. Show places it at the camera's x, starts
 * the tween and arms the counters. Update waits out StartBombTime, then drops a pooled damage bomb
 * every BombCooldownTime until BombCount bombs are used. When the next cooldown after the last
 * bomb ends, it removes leftover bombs, returns or destroys itself, and triggers the scene's
 * resurrection.
 */
using UnityEngine;

public class ResurrectionFighter : SceneObject
{
	public UITweener FighterUITweener;
	public Transform BombRoot;

	public int BombCount;
	int BombLeft;
	float BombCooldown;
	float BombCooldownTime;
	float BombDamage;
	float StartBombTime;

	GameObjectPool pool;
	public void Init(GameObjectPool _pool)
	{
		pool = _pool;
	}

	protected override void Update ()
	{
		base.Update ();

		if(StartBombTime > 0)
		{
			StartBombTime -= Time.deltaTime;
		}
		else
		{
			BombCooldown -= Time.deltaTime;
			// BombCooldown starts at 0 in Show, so the first bomb drops on the first frame after
			// the start delay.
			if(BombCooldown < 0)
			{
				// The finish comes one cooldown after the final bomb, not with it.
				if(BombLeft <= 0)
				{
					for(int i = 0; i < BombRoot.childCount; i ++)
					{
						BombRoot.GetChild(i).GetComponent<DamageBody>().OnMyDestroy();
					}

					Destroy();

					BattleScene.Instance.Rseurrection();
					return;
				}
				// Bomb
				GameObject bomb = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionBaozhaFilePath);
				BombRoot.AttachChild(bomb.transform);
				// Bombs march across x from -4 to 4 in centered slots; with 4 bombs, BombLeft 4
				// gives -3 and BombLeft 1 gives 3. y is random in -1.7..0.3.
				bomb.transform.localPosition = new Vector3(4 - 8f / BombCount * (BombLeft - 0.5f), Random.Range(-1.7f, 0.3f), 0);
				DamageBody body = bomb.GetComponent<DamageBody>();
				body.attackType = (int)AttackType.Fighter;
				body.hitSound = AudioManager.Big_BoomFilePath;
				// Damage varies by ±10% around BombDamage.
				body.damage = BombDamage * Random.Range(0.9f, 1.1f);
				body.damageRange = new Vector2(2, 1);
				body.Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionBaozhaFilePath]);
				body.OnAttack();
				BombLeft --;
				BombCooldown = BombCooldownTime;
			}
		}
	}

	public void Show(int _BombCount, float _StartBombTime, float _BombCooldownTime, float _BombDamage)
	{
		Vector3 vec = transform.localPosition;
		vec.x = Camera.main.transform.localPosition.x;
		transform.localPosition = vec;

		FighterUITweener.gameObject.SetActive(true);
		FighterUITweener.ResetToBeginning();
		FighterUITweener.enabled = true;

		AudioManager.PlaySound(AudioManager.FighterFilePath, .1f);

		// Clearing before adding keeps a single finish handler when Show runs again on a reused
		// object.
		FighterUITweener.onFinished.Clear();
		FighterUITweener.AddOnFinished(delegate
		{
			FighterUITweener.gameObject.SetActive(false);
		});

		BombCount = _BombCount;
		BombLeft = _BombCount;
		BombDamage = _BombDamage;
		
		BombCooldown = 0;
		BombCooldownTime = _BombCooldownTime;

		StartBombTime = _StartBombTime;
	}

	/// <summary>
	/// Returns to the pool when Init supplied one; otherwise the GameObject is destroyed through
	/// Unity's Object.Destroy, since that call has a different signature.
	/// </summary>
	public void Destroy()
	{
		if(pool != null)
		{
			pool.Return(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
