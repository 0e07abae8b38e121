/*
 * Fills one leaderboard row from a RankBean and lets the player's own row open a name editor.
 */
using System;
using UnityEngine;

public class RankItem : MonoBehaviour
{
	public UILabel _Id;

	public UILabel _Fighting;

	public UILabel _Name;

	public Transform no123;

	public GameObject mine;

	public void InitData(RankBean _rankBean)
	{
		// A "..." row is a gap marker, so its score and rank labels are blanked.
		if (_rankBean._name.Equals("..."))
		{
			this._Name.text = _rankBean._name.ToString();
			this._Fighting.text = string.Empty;
			this._Id.text = string.Empty;
		}
		else
		{
			this._Name.text = _rankBean._name.ToString();
			this._Fighting.text = _rankBean._fighting.ToString();
			this._Id.text = _rankBean._id.ToString();
		}
		// The player's row is marked by its fixed name string; its label is replaced with the name
		// saved under "RankName".
		this.mine.SetActive(_rankBean._name.Equals("我"));
		if (_rankBean._name.Equals("我"))
		{
			this._Name.text = GameRunningData.LoadData<string>("RankName", "我");
		}
		// no123 is given the rank as a child name, which matches only the children named after the
		// ranks that have one.
		this.no123.SetChildActive(_rankBean._id.ToString());
	}

	public void EditName()
	{
		DialogUIControl.Instance.ShowEditName(this._Name);
	}
}
