/*
 * The hero's knife combo is driven entirely by the step number in DaoButton.styles. This component
 * only reacts to that number changing, and it advances or resets the number through daoButton when
 * a step's time runs out.
 */
using UnityEngine;

/// <summary>
/// 刀的连招: DaoButton.styles为当前招式(0为没有出刀), 每招持续stepTime秒,
/// 向前冲posx[招式-1], 打开刀的碰撞体; 招式结束时按住刀键或期间又按过则接下一招
/// </summary>
public class DaoAnimation : MonoBehaviour
{
    public float[] posx = new float[] { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.3f };
    public float stepTime = 0.3f;
    public Weapon_Collider daoCollider;

    public int currState;
    public bool isNextState;
    private float _stepTimeTemp;

    void Awake()
    {
        daoCollider.gameObject.SetActive(false);
    }

    public void OnDaoButtonPress()
    {
        if (currState > 0)
        {
            isNextState = true;
        }
    }

    void Update()
    {
        if (BattleUIController.Instance == null)
        {
            return;
        }
        Hero hero = BattleScene.Instance.GetHero();
        // Only the first DaoAnimation found under the current hero runs. Copies of this component
        // on other objects do nothing.
        if (hero == null || hero.GetComponentInChildren<DaoAnimation>() != this)
        {
            return;
        }
        DaoButton daoButton = BattleUIController.Instance.daoButton;
        int styles = daoButton.styles;
        if (styles == 0)
        {
            currState = 0;
            daoCollider.gameObject.SetActive(false);
            return;
        }

        if (currState != styles)
        {
            currState = styles;
            _stepTimeTemp = stepTime;
            // Example: with the default posx, step 6 moves the hero 0.3 along x, or −0.3 when
            // Flipped.
            hero.transform.Translate(posx[styles - 1] * (hero.Flipped ? -1 : 1), 0, 0);
            daoCollider.gameObject.SetActive(false);
            // Turning the collider off and then on makes its OnEnable run again for each step,
            // even if it was already active.
            daoCollider.gameObject.SetActive(true);
            return;
        }

        _stepTimeTemp -= Time.deltaTime;
        if (_stepTimeTemp > 0)
        {
            return;
        }
        // Chaining stops at posx.Length steps (6 by default). After the last step the combo resets
        // even if the button is held.
        if ((isNextState || daoButton._isButtonDowns) && styles < posx.Length)
        {
            isNextState = false;
            daoButton.styles = styles + 1;
        }
        else
        {
            isNextState = false;
            daoButton.ResetDao();
        }
    }
}
