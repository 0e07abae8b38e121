/*
 * SkillEffectInstance runs one timed effect between a source and a target. Activate sets optional
 * animator bools and calls the SkillEffect's OnActivate. Update advances a duration timer, calls
 * OnUpdate each frame and OnTick every tickInterval. Deactivate clears the bools and the target.
 * SkillEffect attaches a pooled visual to each target while active and returns it on deactivation.
 * Subclasses override the hooks and can set _deactiveNow to end the instance early.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillEffect : MonoBehaviour
{
	public GameObject targetEffectPrefab;
	private GameObjectPool _targetEffectPool;
	/// <summary>
	/// Holds one visual per target. A second activation on the same target overwrites the entry, so
	/// OnDeactivate returns only the newest one.
	/// </summary>
	Dictionary<Character, GameObject> _targetEffects = new Dictionary<Character, GameObject>();
	protected bool _deactiveNow = false;

	public bool deactiveNow{
		get{
			return this._deactiveNow;
		}
	}

	private void Awake()
	{
		if (targetEffectPrefab != null) {
			// The pool exists only when a prefab is assigned, and each use checks
			// targetEffectPrefab first.
			_targetEffectPool = new GameObjectPool (targetEffectPrefab);
		}
	}

	public virtual void OnActivate(Character source, Character target)
	{
		if(targetEffectPrefab != null && target != null){
			var e = _targetEffectPool.Borrow();
			target.Pivot.AttachChild(e.transform);
			e.transform.localPosition = Vector3.zero;

			// Uses the inverse of the target's x and y scale, e.g. 0.5 for a target scaled 2, to
			// offset that scale.
			e.transform.localScale = new Vector3(1 / target.transform.localScale.x, 
			                                     1 / target.transform.localScale.y,
			                                     1);
			_targetEffects[target] = e;
		}
	}

	public virtual void OnDeactivate(Character source, Character target)
	{
		if (targetEffectPrefab != null && _targetEffects.ContainsKey(target)){
			GameObject e = _targetEffects[target];
			_targetEffectPool.Return(e);
			_targetEffects.Remove(target);
		}
		// Reset here so it reads false again for the next activation.
		_deactiveNow = false;
	}
	
	public virtual void OnUpdate(Character target){
		
	}
	
	public virtual void OnTick(Character target)
	{
	}
}

public class SkillEffectInstance : MonoBehaviour
{
	public enum TargetType
	{
		Hero,
		Self,
		Both,
		Zombie,
		Area,
	}

	public SkillEffect effect;
	public string sourceAnimationParameter;
	public string targetAnimationParameter;
	public float duration;
	public float tickInterval;
	public TargetType targetType;
	
	Character _source;
	Character _target;
	float _timer;
	float _tickTimer;
	
	/// <summary>
	/// An instance is active exactly while it has a target, which is why Deactivate ends it by
	/// nulling _target.
	/// </summary>
	public bool Activated {
		get { return _target != null; }
	}
	
	private void Start()
	{
		// Falls back to a SkillEffect on the same object when none is assigned.
		if (effect == null) {
			effect = GetComponent<SkillEffect>();
		}
	}

	public void Activate(Character source, Character target)
	{
		_source = source;
		_target = target;
		
		if (!string.IsNullOrEmpty(sourceAnimationParameter)){
			_source.animator.SetBool(sourceAnimationParameter, true);
		}
		if (!string.IsNullOrEmpty(targetAnimationParameter)){
			_target.animator.SetBool(targetAnimationParameter, true);
		}
		
		effect.OnActivate(source, _target);
	}
	
	public void Deactivate()
	{
		if (!string.IsNullOrEmpty(sourceAnimationParameter)) {
			_source.animator.SetBool(sourceAnimationParameter, false);
		}
		
		if (!string.IsNullOrEmpty(targetAnimationParameter)){
			_target.animator.SetBool(targetAnimationParameter, false);
		}
		effect.OnDeactivate(_source, _target);
		_target = null;
	}
	
	private void Update()
	{
		if (!Activated){
			return;
		}
		// Timers pause while the source has ignoreUpdate set.
		if(_source != null && _source.ignoreUpdate){
			return ;
		}
		_timer += Time.deltaTime;
		// With duration 3, the instance deactivates and destroys its GameObject on the first frame
		// the timer reaches 3; OnUpdate does not run that frame.
		if (_timer >= duration) {
			Deactivate();
			Destroy(gameObject);
			return;
		}

		effect.OnUpdate(_target);

		// _tickTimer resets to 0 rather than subtracting the interval, so leftover time is
		// dropped. A tickInterval of 0 or less disables ticks.
		if (tickInterval > 0) {
			_tickTimer += Time.deltaTime;
			if (_tickTimer >= tickInterval) {
				_tickTimer = 0;
				effect.OnTick(_target);
			}
		}

		// Checked after this frame's hooks, so an effect that sets deactiveNow in OnUpdate or
		// OnTick ends the instance in the same frame.
		if (effect.deactiveNow){
			Deactivate();
			Destroy(gameObject);
		}
	}
}
