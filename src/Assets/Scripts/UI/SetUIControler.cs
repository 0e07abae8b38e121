/*
 * Drives the settings panel: sound and music on/off toggles, an about panel, and a paged
 * instruction viewer. Each instruction page is a child of InstructionRoot, with a matching tip
 * under instructionTips, and both are picked by the current page number passed as a name. Sound
 * and music state is read from GameRunningData volumes and written back through AudioManager as 0
 * or 1.
 */
using UnityEngine;

public class SetUIControler : MonoBehaviour
{
	public GameObject aboutPanel;

	public GameObject aboutButton;

	public Transform SoundCtrl;

	public Transform MusicCtrl;

	public GameObject instructionPanel;

	public Transform InstructionRoot;

	public GameObject leftButton;

	public GameObject rightButton;

	public Transform instructionTips;

	private int instCount;

	public int _curInstCount;

	public void Invoke_OpenAbout()
	{
		this.aboutPanel.SetActive(true);
	}

	public void Invoke_CloseAbout()
	{
		this.aboutPanel.SetActive(false);
	}

	public void Invoke_OpenInstruction()
	{
		this.instructionPanel.SetActive(true);
		// The page count is the number of children under InstructionRoot, so pages are expected to
		// be named 1 through that count.
		this.instCount = this.InstructionRoot.childCount;
		this._curInstCount = 1;
		this.Init_Instruction();
	}

	public void Invoke_CloseInstruction()
	{
		this.instructionPanel.SetActive(false);
	}

	public void Init_Instruction()
	{
		this.InstructionRoot.SetChildActive(this._curInstCount.ToString());
		this.instructionTips.SetChildActive(this._curInstCount.ToString());
		// Hiding the arrow at each end keeps _curInstCount within 1..instCount, because
		// LeftOnClick and RightOnClick do no range check of their own.
		this.rightButton.SetActive(this._curInstCount < this.instCount);
		this.leftButton.SetActive(this._curInstCount > 1);
	}

	public void LeftOnClick()
	{
		this._curInstCount--;
		this.Init_Instruction();
	}

	public void RightOnClick()
	{
		this._curInstCount++;
		this.Init_Instruction();
	}

	public void Init_Setting()
	{
		base.gameObject.SetActive(true);
		this.aboutButton.SetActive(PGIAPManager.sharedInstance.MobileType == 3);
		this.aboutPanel.SetActive(false);
		// A volume above 0.5 counts as on; the toggles below only ever set 0 or 1.
		this.SoundCtrl.SetChildActive((GameRunningData.Instance.soundVolume > 0.5f) ? "SON" : "SOFF");
		this.MusicCtrl.SetChildActive((GameRunningData.Instance.musicVolume > 0.5f) ? "MON" : "MOFF");
	}

	public void Invoke_Setting_Back()
	{
		base.gameObject.SetActive(false);
	}

	public void OnMusicClick()
	{
		// The displayed child is switched here directly, while the stored volume is left to
		// AudioManager.
		if (GameRunningData.Instance.musicVolume > 0.5f)
		{
			AudioManager.Instance.UpdateMusicVolume(0f);
			this.MusicCtrl.SetChildActive("MOFF");
		}
		else
		{
			AudioManager.Instance.UpdateMusicVolume(1f);
			this.MusicCtrl.SetChildActive("MON");
		}
	}

	public void OnSoundClick()
	{
		if (GameRunningData.Instance.soundVolume > 0.5f)
		{
			AudioManager.Instance.UpdateSoundVolume(0f);
			this.SoundCtrl.SetChildActive("SOFF");
		}
		else
		{
			AudioManager.Instance.UpdateSoundVolume(1f);
			this.SoundCtrl.SetChildActive("SON");
		}
	}
}
