/*
 * Serializable row of a leaderboard: display name, fighting score and rank position; the
 * two-argument constructor leaves _id at 0.
 */
using System;
using UnityEngine;

[Serializable]
public class RankBean
{
	[SerializeField]
	public string _name;

	[SerializeField]
	public int _fighting;

	[SerializeField]
	public int _id;

	public RankBean(int ID, string Name, int Fighting)
	{
		this._id = ID;
		this._name = Name;
		this._fighting = Fighting;
	}

	public RankBean(string Name, int Fighting)
	{
		this._name = Name;
		this._fighting = Fighting;
	}
}
