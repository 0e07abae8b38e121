/*
 * Fire button that drives the hero's sword combo. A press that passes FireButton's roll gate and
 * the battle-state checks is forwarded to the DaoAnimation under the current hero. ResetDao clears
 * that combo state.
 */
using UnityEngine;
using System;

public class DaoButton : FireButton
{
    public bool AlwaysPress;
    public int _styles;
    public bool _isButtonDowns;
    public int styles
    {
        get {return _styles;}
        set
        {
            // Only a Hero is looked up for a DaoAnimation; with any other controlled character the
            // style is forced to 0.
            if (BattleScene.Instance.hero is Hero)
            {
                // Values larger than the length of posx go back to 0.
                if (value > BattleScene.Instance.hero.GetComponentInChildren<DaoAnimation>().posx.Length)
                {
                    value = 0;
                }
                _styles = value;
            }    
            else
            {
                _styles = 0;
            }
        }
    }
    
    public override void Press()
    {
        base.Press();
        // Set before the checks below, so it records the finger being down even when the press
        // triggers nothing.
        _isButtonDowns = true;
        if (BattleScene.Instance.isComplete)
        {
            return;
        }
        if (BattleScene.Instance.isBreaking)
        {
            return;
        }
        if (!(BattleScene.Instance.hero is Hero))
        {
            return;
        }           
        if (!BattleScene.Instance.GetHero().heroState.Equals(HeroState.Other))
        {
            return;
        }
        BattleScene.Instance.hero.GetComponentInChildren<DaoAnimation>().OnDaoButtonPress();               
    }
    
    public override void Release()
    {
        base.Release();
        AlwaysPress = false;
        _isButtonDowns = false;
    }
    
    public void ResetDao()
    {
        BattleScene.Instance.GetHero().GetComponentInChildren<DaoAnimation>().currState = 0;
        BattleScene.Instance.GetHero().GetComponentInChildren<DaoAnimation>().isNextState = false;
        BattleUIController.Instance.daoButton.AlwaysPress = false;
        styles = 0;
    }
}
