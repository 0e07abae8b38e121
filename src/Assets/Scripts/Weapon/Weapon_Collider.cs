/*
 * Applies knife hits from a Hero's trigger collider. Each Character that enters is hit at most
 * once until the component is disabled, when the list is cleared. Hits happen only while the
 * scene's hero is a Hero and its current weapon is a Dao.
 */
using System.Collections.Generic;
using UnityEngine;

public class Weapon_Collider : MonoBehaviour {
    public Hero hero;
    private List<GameObject> enemyAttack = new List<GameObject>();
    
    public void OnTriggerEnter2D(Collider2D collider){
        if(!(BattleScene.Instance.hero is Hero)){
            return;
        }
        //非短刀
        var weaponData = hero.GetWeaponData(hero.weaponIndex);
        if(weaponData.WeaponType != (int)WeaponType.Dao) {
            return;
        }
        var target = collider.gameObject.GetComponent<Character>();
        if(target != null && !enemyAttack.Contains(collider.gameObject)) {
            // The screen shakes only for the first target hit in each enabled period.
            if(enemyAttack.Count < 1) {
                BattleScene.Instance.ShakeScreen(0, 0.02f, 0.15f, 2);
            }
            //状态为刀大招时跳过耐久消耗
            if(BattleScene.Instance.GetHero().heroState == HeroState.DaoSkill) {
                hero.ColliderAttack(target, -1);
            } else {
                hero.ColliderAttack(target, BattleUIController.Instance.daoButton.styles);
            }
            enemyAttack.Add(collider.gameObject);
        }
    }

    private void OnDisable() {
        enemyAttack.Clear();
    }
}
