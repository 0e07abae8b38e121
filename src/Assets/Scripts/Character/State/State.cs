/*
 * Holds the timer and trigger list that drive a character's state machine. Init binds the owner
 * and copies the id and name from StateData. Enter resets the timer and rolls each trigger's delay
 * between its min and max. Execute then advances the timer every frame and asks StateChangeTrigger
 * whether any trigger fires, switching the owning Zombie to that trigger's target state.
 * HeroAppearState builds on this for a hero's entrance, walking it sideways until its remaining
 * offset or its time runs out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 状态类
/// </summary>
public class State : MonoBehaviour
{
    public Character c;
    public Character context { get { return c; } }
    public int stateID;
    public string stateName;
    /// <summary>
    /// 每一种状态持续的时间
    /// </summary>
    public float stateTime = 0.0f;

    /// <summary>
    /// Enter rolls a new DelayTime for every entry here, so a trigger's delay can differ each time
    /// the state is entered.
    /// </summary>
    public List<StateTriggerData> triggerDatas = new List<StateTriggerData>();
    
    /// <summary>
    /// 初始化状态对象
    /// </summary>
    public virtual void Init(StateData _stateData, Character _source)
    {
        c = _source;
        stateID = _stateData.Id;
        stateName = _stateData.StateName;
    }
    /// <summary>
    /// 进入每一个状态时的动作
    /// </summary>
    public virtual void Enter()
    {
        stateTime = 0.0f;
        foreach (StateTriggerData _triggerData in triggerDatas)
        {
            // This is the float overload of Random.Range, so the delay can land anywhere from min
            // to max; e.g. min 1 and max 3 might give 2.4.
            _triggerData.DelayTime = UnityEngine.Random.Range(_triggerData.DelayTimeMin, _triggerData.DelayTimeMax);
        }
    }
    /// <summary>
    /// 每一个状态下要做的动作
    /// </summary>
    public virtual void Execute()
    {
        stateTime += Time.deltaTime;

        foreach (StateTriggerData _triggerData in triggerDatas)
        {
            // Every trigger is tested every frame, and each one that fires calls ChangeState in
            // list order.
            bool triggerFlag = StateChangeTrigger.StateTrigger(_triggerData, c as Zombie, stateTime);
            if (triggerFlag == true)
            {
                (c as Zombie).ChangeState(_triggerData.ToStateId);
            }
        }
    }
    /// <summary>
    /// 退出每一个状态时的动作
    /// </summary>
    public virtual void Exit() { }
}
public class HeroAppearState : State
{
    public float appearDeltaX;
    public float appearTime;
    Hero h;

    public override void Enter()
    {
        base.Enter();
        h = c as Hero;
        h.heroState = HeroState.Appearing;
    }
    public override void Execute()
    {
        base.Execute();
        // The time check comes before the decrement, so the switch to HeroState.Other happens on
        // the frame after appearTime reaches zero or below.
        if (appearTime <= 0)
        {
            h.ChangeState(HeroState.Other);
            return;
        }
        appearTime -= Time.deltaTime;
        // Walking continues only while the remaining offset points the way the hero faces:
        // unflipped needs a positive appearDeltaX, flipped needs a negative one; otherwise the
        // hero idles while the timer keeps running.
        if ((appearDeltaX <= 0 && !h.Flipped) || (appearDeltaX >= 0 && h.Flipped))
        {
            h.animator.SetBool("moving", false);
            return;
        }
        Vector3 moveDir = new Vector3(appearDeltaX, 0, 0);
        moveDir = moveDir.normalized;
        Vector3 move = Time.deltaTime * h.ActualMoveSpeed * moveDir;
        h.transform.position = h.transform.position + move;
        // Subtracts the distance actually moved along x; e.g. offset 3 at speed 2 with deltaTime
        // 0.5 leaves 2, and the check above stops walking once it crosses zero.
        appearDeltaX -= Time.deltaTime * h.ActualMoveSpeed * moveDir.x;
        h.animator.SetBool("moving", true);
    }

    public override void Exit()
    {
        base.Exit();
        h.animator.SetBool("moving", false);
    }
}
