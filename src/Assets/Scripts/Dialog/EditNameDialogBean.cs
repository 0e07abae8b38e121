/*
 * Edits the saved rank name. The input starts with the saved name, defaulting to "我". On confirm,
 * the trimmed text is saved and shown on the passed label only if it is not blank and passes the
 * sensitive-word check. The dialog closes either way.
 */
using System;
using UnityEngine;

public class EditNameDialogBean : DialogBean
{
	public UIInput __input;

	public UILabel __rankname;

	public override Transform Show()
	{
		this.__input.value = GameRunningData.LoadData("RankName", "我");
		return base.Show();
	}

	public override void OnOkClick()
	{
		string value = this.__input.value;
		if (!FilterKeyWordsNode.CheckSensitiveWord(value) && !string.IsNullOrEmpty(value.Trim()))
		{
			GameRunningData.SaveData("RankName", value.Trim());
			this.__rankname.text = value.Trim();
		}
		base.OnOkClick();
	}
}
