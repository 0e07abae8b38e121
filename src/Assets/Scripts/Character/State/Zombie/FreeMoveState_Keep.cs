/*
 * Wandering that always picks a new point (probability 1, radius 5) and checks progress every 0.5
 * seconds. If the character moved 0.02 units or less since the last check, it drops its target so
 * a fresh one is rolled.
 */
using UnityEngine;

public class FreeMoveState_Keep : FreeMoveState {

	float _stayTimeTemp;

	Vector3 _lastPos;
	Vector3 _curPos;
	float _stayTime = 0.5f;
	float _stayDelta = 0.02f;
	
	public FreeMoveState_Keep(){
	}
	
	public override void Enter(){
		base.Enter();

		wanderingProbability = 1f;//为了调用基函数里面的随机状态
		wanderRangeScale = 5f;

		_curPos = context.transform.position;
		_lastPos = _curPos;
	}

	public override void Execute ()
	{
		base.Execute ();

		_stayTimeTemp += Time.deltaTime;
		if(_stayTimeTemp >= _stayTime){
			_stayTimeTemp = 0;
			_curPos = context.transform.position;
		
			Vector3 dist = _curPos - _lastPos;
			dist.z = 0;
			if(dist.magnitude <= _stayDelta){
				_wanderTarget = null;
			}
			_lastPos = _curPos;
		}
	}

}
