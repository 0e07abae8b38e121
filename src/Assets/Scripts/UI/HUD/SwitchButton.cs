/*
 * Shows the hero's current weapon in the switch button. RefreshWeaponBar replaces the icon with a
 * fresh instance of the weapon's icon prefab and raises its sprite depths by 3 to draw above the
 * bar. It then sets the level, the name and the name colours by quality.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour {

    public Transform weaponTransform;
    public WeaponLevel _WeaponLevel;
    public UILabel _WeaponName;

    public void OnClick()
    {
    }

    public void RefreshWeaponBar()
    {
        Hero hero = BattleScene.Instance.GetHero();
        WeaponData weapon = hero.GetWeaponData(hero.lastGun);

        GameObject item = (GameObject)GameObject.Instantiate(weapon.IconPrefab);
        weaponTransform.DestroyAllChild();
        weaponTransform.AttachChild(item.transform);

        foreach (var sprite in item.GetComponentsInChildren<UI2DSprite>())
        {
            sprite.depth += 3;
        }
        _WeaponLevel.UpdateLevel(weapon.Id, 30);
        
        _WeaponName.text = weapon.Name;

        // Colour tables are indexed by Quality - 1, so quality must be at least 1.
        _WeaponName.gradientTop = GlobalText.WeaponNameTopColor[weapon.Quality - 1];
        _WeaponName.gradientBottom = GlobalText.WeaponNameBottomColor[weapon.Quality - 1];
    }
}
