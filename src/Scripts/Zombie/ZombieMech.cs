/*
 * ZombieUncle subclass that adds only an empty constructor and keeps all inherited behaviour.
 */
using UnityEngine;

public class ZombieMech : ZombieUncle {

	public ZombieMech(){
	}
}
