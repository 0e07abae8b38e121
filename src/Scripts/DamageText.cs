/*
 * Floating damage numbers under the battle UI camera, taken from PoolManager. Show picks the plain
 * or highlighted prefab by Type, Init sets the text and position, Update raises the label at
 * upSpeed until duration passes, and Die returns it to the pool.
 */
using UnityEngine;

public class DamageText : MonoBehaviour
{
	public float duration = 1;
	public UILabel _uiLable;

	private float upSpeed = 1f;
	private float dx;
	private float timer;
	private string prefabPath;

	public enum Type
	{
		None,
		BaoJi,
		BaoTou
	}

	void Start()
	{
	}

	private void Init(int damage, Vector3 pos)
	{
		timer = 0;
		// Both bounds are 0, so dx is 0 and the text rises straight up.
		dx = Random.Range(-0.0f, 0.0f) / 2.4f;

		BattleUIController.Instance.uiCamera.transform.AttachChild(transform, true);
		_uiLable.text = damage.ToString();

		pos.z = 0;
		// Subtracts the camera x offset only when it is positive, then divides by 2.4; world x 5
		// with the camera at 1 lands at 4/2.4 ≈ 1.67.
		if (Camera.main.transform.localPosition.x > 0) {
			pos.x -= Camera.main.transform.localPosition.x;
		}
		pos /= 2.4f;
		transform.position = pos;
		transform.localScale = Vector3.one;
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= duration)
		{
			Die();
		}
		else
		{
			transform.Translate(dx * Time.deltaTime, upSpeed * Time.deltaTime, 0);
		}
	}

	public void Die()
	{
		timer = 0;
		PoolManager.Instance.ReturnResource(prefabPath, gameObject);
	}

	static public GameObject Show(int damage, Vector3 pos, Type type = Type.None)
	{
		GameObject go = null;
		DamageText component = null;

		switch (type)
		{
		case Type.None:
			go = PoolManager.Instance.BorrowResource (PoolManager.DamageTextFilePath);
			component = go.GetComponent<DamageText> ();
			component.Init (damage, pos);
			// Set after Init; Die uses it to return the object to the matching pool.
			component.prefabPath = PoolManager.DamageTextFilePath;
			break;
		case Type.BaoJi:
			go = PoolManager.Instance.BorrowResource (PoolManager.DamageTextBaojiFilePath);

			component = go.GetComponent<DamageText> ();
			component.Init (damage, pos);
			component.prefabPath = PoolManager.DamageTextBaojiFilePath;
			// BaoJi and BaoTou share one prefab and differ only in which named child is made
			// active.
			go.transform.SetChildActive("BaoJi");

			break;
		case Type.BaoTou:
			go = PoolManager.Instance.BorrowResource (PoolManager.DamageTextBaojiFilePath);

			component = go.GetComponent<DamageText> ();
			component.Init (damage, pos);
			component.prefabPath = PoolManager.DamageTextBaojiFilePath;
			go.transform.SetChildActive("BaoTou");

			break;
		}

		return go;
	}

}
