/*
 * Shows one pooled hit marker at a time under the battle UI camera. ShowOuch borrows it from
 * PoolManager and places it, Update returns it to the pool after duration seconds, and the static
 * ouchFlag blocks new markers until then.
 */
using UnityEngine;

public class DamageOuch : MonoBehaviour
{
	public float duration = 1;

	private float dx;
	private float timer;
	private string prefabPath;


	void Start()
	{
	}

	private void InitOuch(Vector3 pos)
	{
		ouchFlag = true;
		timer = 0;
		dx = Random.Range(-1.0f, 1.0f);

		BattleUIController.Instance.uiCamera.transform.AttachChild(transform, true);
		pos.z = 0;
		if (Camera.main.transform.localPosition.x > 0) {
			pos.x -= Camera.main.transform.localPosition.x;
		}
		// dx falls between -1 and 1, so the same offset of up to ±0.25 is added to x and y before
		// dividing by 2.4.
		pos = (pos+new Vector3(dx, dx)/4) / 2.4f;
		transform.position = pos;
		transform.localScale = Vector3.one;

		prefabPath = PoolManager.DamageOuchFilePath;
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= duration)
			Die();
	}

	public void Die()
	{
		timer = 0;
		PoolManager.Instance.ReturnResource(prefabPath, gameObject);
		ouchFlag = false;
	}

	public static bool ouchFlag = false;

	static public GameObject ShowOuch(Vector3 pos)
	{
		GameObject go;
		if (ouchFlag)
		{
			// Returns null while a marker is showing, so callers must allow for null.
			return null;
		}else{
			go = PoolManager.Instance.BorrowResource(PoolManager.DamageOuchFilePath);

			DamageOuch component = go.GetComponent<DamageOuch> ();
			component.InitOuch (pos);
		}
		return go;
	}

}
