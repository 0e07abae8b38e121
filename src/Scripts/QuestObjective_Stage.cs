/*
 * Splits a battle into kill stages. Each counted kill raises stageCounter; meeting the current
 * stage's target advances curStageIndex or, on the last stage, finishes the objective. Init builds
 * per-stage camera ranges from a compact array. Once a stage is done, Update waits for the hero to
 * reach the next range border. It then advances BattleScene's currHeroStage one step at a time,
 * widening camera and hero limits through OnKillStageComplete, and it counts down the spawn delay
 * for the UI.
 */
using UnityEngine;

//Description: 
//阶段过关目标

public class QuestObjective_Stage : MonoBehaviour 
{
    protected bool _isStageFinished;

    public bool isFinished;
	public int[] questStageTargets;
	private int[] camRangeData;
	public int[,] camRanges;	// 指向当前stage的range
	public int curStageIndex;
	public int stageCounter;

    float stageSpawnDelayTIme;
    float _stageSpawnDelayTimeTemp;

    public bool isStageFinished
	{
		get
        {
            // Reading this property has a side effect: a stage target of 0 advances curStageIndex,
            // clamped to the last index, and marks the stage finished, so zero-target stages are
            // skipped as the property is polled.
            if(questStageTargets[curStageIndex] == 0)
            {
                curStageIndex++;

                curStageIndex = Mathf.Clamp(curStageIndex, 0, questStageTargets.Length-1);
                _isStageFinished = true;
            }
            return _isStageFinished;
        }

		set
        {
            _isStageFinished = value;
        }
	}

	public bool isLastStage
	{
		get
		{
			return curStageIndex == questStageTargets.Length-1;
		}
	}

    public bool spawnDelayTimeOut
    {
		get
		{
            // Spawning may go ahead once the delay has run down to zero or below.
            return _stageSpawnDelayTimeTemp <= 0;
		}
    }


	public void Init(int[] _questStageTargets, int[] _camRangeData, float _stageSpawnDelayTime)
	{
		questStageTargets = _questStageTargets;
		camRangeData = _camRangeData;

		isStageFinished = false;
		curStageIndex = 0;
        stageSpawnDelayTIme = _stageSpawnDelayTime;
        _stageSpawnDelayTimeTemp = stageSpawnDelayTIme;
        BattleUIController.Instance.questInfo.SpawnDelayTimeUI(_stageSpawnDelayTimeTemp);

        // Each camRangeData entry is a stage's right edge, and its left edge is the previous right
        // edge (0 for the first stage); -1 copies the previous stage's whole range. e.g. {20, -1,
        // 45} gives [0,20], [0,20], [20,45].
        camRanges = new int[camRangeData.Length, 2];
        for(int i=0; i<camRangeData.Length; i++)
		{
			if(camRangeData[i] == -1)
			{
				camRanges[i, 0] = camRanges[i-1, 0];
				camRanges[i, 1] = camRanges[i-1, 1];
			}
			else
			{
				if(i==0)
				{
					camRanges[i, 0] = 0;
				}
				else
				{
					camRanges[i, 0] = camRanges[i-1, 1];
				}
				camRanges[i, 1] = camRangeData[i];
			}
		}
	}

    void Update()
    {
        if (_stageSpawnDelayTimeTemp > 0)
        {
            _stageSpawnDelayTimeTemp -= Time.deltaTime;
            BattleUIController.Instance.questInfo.SpawnDelayTimeUI(_stageSpawnDelayTimeTemp);
        }

        // This read may itself skip zero-target stages through the getter.
        if (isStageFinished)
        {

            // 等主角移动到右侧边界才算是通关该Stage
            if (IsHeroArriveBorder())
            {
                // 待机主角流动到目标点再进行下一阶段，如果主角走到右侧边界还没有达到目标阶段，则等待主角流动这个阶段
                if (BattleScene.Instance.currHeroStage < curStageIndex)
                {
                    // The hero stage moves one step per frame while behind curStageIndex. Each
                    // step restarts the spawn delay and applies that stage's ranges, and
                    // isStageFinished clears only when the hero stage catches up.
                    BattleScene.Instance.currHeroStage++;
                    _stageSpawnDelayTimeTemp = stageSpawnDelayTIme;

                    // 主角到了下一阶段的时候才改变Range和移动范围
                    OnKillStageComplete(BattleScene.Instance.currHeroStage);

                    // 已经流动到了目标点则改变主角流动目标点
                    if (BattleScene.Instance.currHeroStage == curStageIndex)
                    {
                        isStageFinished = false;
                    }
                }
            }
			// 杀阶段怪物还没到右边界则弹go
            else
            {
                if(curStageIndex < questStageTargets.Length)
				{
                    BattleUIController.Instance.battleGo.ShowGo();
				}
            }
        }
    }

	/// <summary>
	/// Called once per counted kill. On a non-last stage, reaching the target resets the count and
	/// advances the index; on the last stage the count is kept and isFinished is set. e.g. with
	/// targets {5, 8}, the 5th kill moves to stage 1, and 8 more kills finish the objective.
	/// </summary>
	protected void StageCount()
	{
		stageCounter += 1;
		
		if(stageCounter >= questStageTargets[curStageIndex])
		{
			if(!isLastStage)
			{
                stageCounter = 0;
				++curStageIndex;
			}
			else
			{
				isFinished = true;
            }
            //进行下一批刷区域

            isStageFinished = true;
        }
	}

    /// <summary>
    /// Sets the camera x range, only under hero control, and the hero's move range from this
    /// stage's camRanges. The move range is padded by 3.6 on each side plus a one-shot correction
    /// that is zeroed after use; e.g. [20,45] with no correction gives 16.4..48.6.
    /// </summary>
    public void OnKillStageComplete(int stageId)
	{
		int min = camRanges[stageId, 0];
		int max = camRanges[stageId, 1];
		
		if(BattleScene.Instance.heroControl)
		{
			Camera.main.GetComponent<CameraFollower>().rangeX = new Vector2(min, max);
		}
		
		BattleScene.Instance.hero.moveRange.xMin = min - 3.6f + BattleScene.Instance.heroMoveRangeCorrrect.x;
        BattleScene.Instance.hero.moveRange.xMax = max + 3.6f + BattleScene.Instance.heroMoveRangeCorrrect.y;

        BattleScene.Instance.heroMoveRangeCorrrect = new Vector2(0,0);
    }

    // 只是判断一下，不要改变curStageIndex
	public bool IsHeroArriveBorder()
	{
        //boss关直接刷出刷下一个阶段的怪
        if (BattleScene.Instance.currHeroStage == questStageTargets.Length-1)
		{
			// On the last stage the border counts as reached at once.
			return true;
        }
        //超里程关卡只用刷一次怪，后面用能量卡流动
        if(camRanges[BattleScene.Instance.currHeroStage + 1, 0] == camRanges[BattleScene.Instance.currHeroStage, 0])
        {
            // A next stage with the same left edge, produced by -1 in Init, needs no movement.
            return true;
        }
        // Otherwise the hero must come within 3.6 units of the next stage's left edge; e.g. edge
        // 20 needs x >= 16.4.
        return BattleScene.Instance.hero.transform.position.x >= camRanges[BattleScene.Instance.currHeroStage + 1, 0] - 3.6f;
	}



    public void OnEvent(EventBus.EventType type, object param)
	{
		if(isFinished)
		{
			return;
		}
		
		switch(type)
		{
		case EventBus.EventType.Kill:
			
			if(param is Zombie)
			{
				Zombie z = param as Zombie;
				// The same original id excluded by QuestObjective_Kill is skipped here.
				if(Util.GetOriginalID(z.id) == 41)
				{
					return;
				}

				StageCount();
			}
			break;
		}
	}
}
