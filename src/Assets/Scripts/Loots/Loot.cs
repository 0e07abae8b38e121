/*
 * Init resets the per-spawn flags so that a pooled drop starts over, and while AppearAnim runs,
 * _appearing holds Update back. Once attached, a drop keeps homing even if the target moves away.
 */
using UnityEngine;
using System.Collections;

//掉落物: 出现时弹跳几下, 英雄(或目标点)进入attachDistance后飞过去, 到达时拾取并回到池子
public class Loot : SceneObject {
	public string resourcePath;
	public float value;
	public float attachDistance = 1f;
	public float flySpeed = 8f;
	public string pickUpSound;

	protected bool _dying;
	protected bool HeroIsTarget = true;
	protected Vector3 targetPos;

	private GameObjectPool pool;
	private bool _appearing;
	private bool _attached;

	public void Init(GameObjectPool pool){
		this.pool = pool;
		_dying = false;
		_appearing = false;
		_attached = false;
		HeroIsTarget = true;
	}

	protected virtual void Start (){
	}

	protected override void Update (){
		base.Update ();
		if(_dying || _appearing) return;

		if(HeroIsTarget){
			Character hero = BattleScene.Instance.hero;
			if(hero == null || hero.Dying || !hero.gameObject.activeSelf) return;
			targetPos = hero.transform.position;
		}

		// Distance is measured in 2D, because the Vector2 conversion drops z.
		Vector2 delta = targetPos - transform.position;
		if(!_attached && delta.magnitude <= attachDistance){
			_attached = true;
		}
		if(!_attached) return;

		float step = flySpeed * Time.deltaTime;
		// Arrival is when the remaining gap fits in this frame's step, e.g. flySpeed 8 with a 1/30
		// s frame gives about 0.27 units.
		if(delta.magnitude <= step){
			PickUp ();
			Die ();
			return;
		}
		transform.position += (Vector3)(delta * (step / delta.magnitude));
	}

	protected virtual void PickUp (){
		AudioManager.PlaySound(pickUpSound, 0.1f);
	}

	public void Die (){
		_dying = true;
		if(pool != null){
			pool.Return(gameObject);
		}else{
			Destroy(gameObject);
		}
	}

	public virtual void StartAppearAnim (){
		StartCoroutine(AppearAnim(1, 0.5f, 0.5f, 8.0f, 0f, flySpeed));
	}

	//弹跳bounceTimes次: 第一次高height, 之后每次减半, 共横移distanceX; delay秒后开始; 之后以_flySpeed飞向目标
	protected IEnumerator AppearAnim (int bounceTimes, float height, float distanceX, float gravity, float delay, float _flySpeed){
		_appearing = true;
		flySpeed = _flySpeed;
		if(delay > 0) yield return new WaitForSeconds(delay);

		float groundY = transform.position.y;
		// Over each bounce's duration the drop moves distanceX / bounceTimes sideways, in a random
		// direction.
		float speedX = distanceX / bounceTimes * (Random.value < 0.5f ? -1 : 1);
		for(int i = 0; i < bounceTimes; i++){
			// A launch speed of sqrt(2gh) peaks at height h and lands after 2v/g: with gravity 8
			// and height 0.5, v ≈ 2.83 and a bounce lasts about 0.71 s.
			float speedY = Mathf.Sqrt(2 * gravity * height);
			float t = 0;
			float duration = 2 * speedY / gravity;
			while(t < duration){
				t += Time.deltaTime;
				Vector3 pos = transform.position;
				pos.x += speedX / duration * Time.deltaTime;
				// Max with 0 keeps the last frame from dipping below the ground line.
				pos.y = groundY + Mathf.Max(0, speedY * t - gravity * t * t / 2);
				transform.position = pos;
				yield return null;
			}
			height /= 2;
		}
		transform.SetY(groundY);
		_appearing = false;
	}
}
