/*
 * A large zombie with a scripted entrance, guide hooks and a screen shake on every attack.
 * AppearEffect blocks hero control while it runs camera zooms and a shake. On the last stage it
 * also shifts the hero's move range. OnDead undoes that shift using the moveRangeCorrected flag,
 * and both read BattleScene.heroMoveRangeCorrrect. In level -1, finishing the attackScreen skill
 * runs GuideOutScreen, which walks the zombie off screen after a guide zone and then starts
 * GuideLevel. Deaths in levels 9 and 0 start their own guide zones.
 */
using System.Collections;
using UnityEngine;

public class Zombie_Huge : Zombie
{
  bool moveRangeCorrected;

  public override void InitData()
  {
    base.InitData();
    isFaceLeft = -1;
    UpdateFlipping(Vector3.right);
    
    if (GameRunningData.Instance.LevelId == -1)
    {
      damageScale = 0.95f;
    }
  }

  public override IEnumerator AppearEffect()
  {
    UpdateFlipping(transform.position - BattleScene.Instance.hero.transform.position);
    _appearEffectActive = true;
    BattleScene.Instance.GetHero().AppearEffects(1f, 6f);
    BattleScene.Instance.heroControl = false;
    BattleScene.Instance.heroMoveRangeCorrrect = new Vector2(0, -2.5f);
    // This flag is remembered so that OnDead reverses the move-range change only if it was applied
    // here.
    moveRangeCorrected = BattleScene.Instance.quest.objectives_stage.isLastStage;
    if (moveRangeCorrected)
    {
      // With the correction (0, -2.5), xMin is unchanged and xMax moves 2.5 units left.
      BattleScene.Instance.hero.moveRange.xMin += BattleScene.Instance.heroMoveRangeCorrrect.x;
      BattleScene.Instance.hero.moveRange.xMax += BattleScene.Instance.heroMoveRangeCorrrect.y;
    }

		yield return new WaitForSeconds(.4f);
      
    // Two successive zoom-ins toward a point 3 units left of the zombie, keeping the camera's y
    // and z.
    BattleScene.Instance.SlowAndZoomIn(1, new Vector3(transform.position.x - 3f, Camera.main.transform.position.y, Camera.main.transform.position.z), 1f, 0.4f, 3f, true);
		yield return new WaitForSeconds(.5f);
    BattleScene.Instance.SlowAndZoomIn(1, new Vector3(transform.position.x - 3f, Camera.main.transform.position.y, Camera.main.transform.position.z), 0.7f, 0.6f, 3f, true);
    yield return new WaitForSeconds(.5f);
    animator.SetTrigger("entering");
		AudioManager.PlaySound("Sounds/10_Attack");
    yield return new WaitForSeconds(1.5f);
    BattleScene.Instance.ShakeScreen(0, 0.07f, 0.87f, 7, true);
    yield return new WaitForSeconds(2.5f);
    // Hero control and this zombie's skill casting resume only after about 5.4 s of scripted waits
    // (0.4 + 0.5 + 0.5 + 1.5 + 2.5).
    BattleScene.Instance.heroControl = true;
    _appearEffectActive = false;
    // Guide zone 79 starts in level 0 only while it is not yet in FinishedGuideZoneID.
    if (GameRunningData.Instance.LevelId == 0 && !GameRunningData.Instance.FinishedGuideZoneID.Contains(79))
    {
      GuideUIControler.m_pIns.StartGuideZoneByID(79);
    }
  }
	public override void OnAttack()
	{
		BattleScene.Instance.ShakeScreen(0, 0.07f, 0.87f, 7, true);
		base.OnAttack();
	}
  public IEnumerator GuideOutScreen()
  {
    // ignoreUpdate also makes ZombieSkill.CanCast fail for the rest of this sequence.
    ignoreUpdate= true;
    yield return new WaitForSeconds(1f);
    BattleScene.Instance.heroControl = false;
    //隐藏英雄技能UI
    BattleUIController.Instance.heroUI.transform.SetChildActive("");
    BattleUIController.Instance.joyStick.SetActive(false);
    BattleUIController.Instance.otherUI.SetActive(false);
    BattleUIController.Instance.ResetAllSimInput();//强制摇杆结束
    if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(87))
    {
      GuideUIControler.m_pIns.StartGuideZoneByID(87);
    }
    // Waits one fixed step at a time until guide zone 87 is no longer the active guide.
    while (GuideUIControler.m_pIns.ZoneID == 87 && GuideUIControler.m_pIns.currGuide!=null)
    {
      yield return new WaitForFixedUpdate();
    }
    yield return new WaitForSeconds(0.5f);
    UpdateFlipping(BattleScene.Instance.hero.transform.position-transform.position);
    // Moves 0.1 units along local x per fixed step until its x is at least 10 beyond the camera's,
    // then enables GuideLevel and hides itself.
    while (transform.position.x - Camera.main.transform.position.x < 10)
    {
      animator.SetBool("moving", true);
      transform.Translate(0.1f,0,0);
      yield return new WaitForFixedUpdate();
    }
		NGUITools.AddMissingComponent<GuideLevel>(BattleScene.Instance.gameObject).Init();
		gameObject.SetActive(false);
  }

  public override void OnDead()
  {
    if (BattleScene.Instance.levelData.Id == 9)
    {
      GuideUIControler.m_pIns.StartGuideZoneByID(91);
    }
    else if (BattleScene.Instance.levelData.Id == 0)
    {
      GuideUIControler.m_pIns.StartGuideZoneByID(81);
    }
    // Undoes the AppearEffect shift with the same correction values, then clears the shared
    // correction.
    if (moveRangeCorrected)
    {
      BattleScene.Instance.hero.moveRange.xMin -= BattleScene.Instance.heroMoveRangeCorrrect.x;
      BattleScene.Instance.hero.moveRange.xMax -= BattleScene.Instance.heroMoveRangeCorrrect.y;
    }
    BattleScene.Instance.heroMoveRangeCorrrect = Vector2.zero;
    
    base.OnDead();

   
  }

  public override void OnFinishSkill()
  {
    // castingSkill is read here, before calling the base method.
    if (castingSkill.id.Equals("attackScreen") && BattleScene.Instance.levelData.Id == -1)
    {
      StartCoroutine(GuideOutScreen());
    }
    base.OnFinishSkill();
  }
}
