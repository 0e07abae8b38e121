/*
 * When OrientationTarget is set, Init keeps the bullet's speed magnitude but points it at target
 * in x/y. For example, speed (3,4) toward a target straight right becomes (5,0,0).
 */
using System;
using UnityEngine;

public class ZombieBullet : Bullet {

	public bool OrientationTarget;
	public Transform target;

	public override void Init(GameObjectPool _pool){
		base.Init (_pool);

		if(OrientationTarget){
			var dir = target.position - transform.position;
			dir.z = 0;
			dir.Normalize();
			moveSpeed = dir * moveSpeed.magnitude;
		}
	}

}
