/*
 * Sizes a scene object from the zombie record for id, both on Start and when Init hands it a pool.
 */
using UnityEngine;

public class DirectionArror : SceneObject {

	public int id;

	protected GameObjectPool pool;

	void Start ()
	{
		InitData ();
	}

	public virtual void Init(GameObjectPool pool)
	{
		this.pool = pool;

		InitData ();
	}

	protected virtual void InitData()
	{
		ZombieData data = DataManager.Zombies.GetObject (id);

		if (data == null) {
			throw new UnityException ("Can't find Arror data");
		}

		// Scales from defaultlocalScale rather than the current localScale, so running InitData
		// from both Start and Init does not compound.
		transform.localScale = defaultlocalScale * data.PrefabScale;
	}
}
