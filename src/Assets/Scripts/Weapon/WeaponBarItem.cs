/*
 * Shows one weapon's icon and quality-colored name in a bar slot. AttachWeapon rebuilds the slot
 * only when the id changes, Clear empties it back to -1, and a click scrolls the weapon panel to
 * the shown weapon.
 */
using UnityEngine;

public class WeaponBarItem : MonoBehaviour {
    /// <summary>
    /// -1 marks an empty slot, which OnClick ignores apart from the sound.
    /// </summary>
    private int currWeaponID = -1;
    public Transform weaponRoot;
    public UILabel weaponName;
    public void AttachWeapon(int weaponID){
        // Skipping a repeated id avoids destroying and re-instantiating the same icon.
        if(currWeaponID == weaponID) {
            return;
        }
        var data = DataConfig.DataManager.Weapons.GetObject(weaponID);
        TransformExtension.DestroyAllChild(weaponRoot);
        weaponName.text = string.Empty;
        if(data.IconPrefab != null) {
            var item = ((GameObject) GameObject.Instantiate(data.IconPrefab)).transform;
            TransformExtension.AttachChild(weaponRoot, item, true);
            item.localPosition = Vector3.zero;
            item.localScale = Vector3.one / 2.4f;
            item.localRotation = Quaternion.identity;
            weaponName.text = data.Name;
            // Quality starts at 1 while the color arrays start at 0, so quality 1 uses entry 0.
            weaponName.gradientTop = GlobalText.WeaponNameTopColor[data.Quality - 1];
            weaponName.gradientBottom = GlobalText.WeaponNameBottomColor[data.Quality - 1];
        } else {
            Debug.LogError("WeaponBarItem:weaponID" + weaponID + "IconPrefab is null");
        }
        currWeaponID = weaponID;
    }

    public void Clear(){
        currWeaponID = -1;
        TransformExtension.DestroyAllChild(weaponRoot);
        weaponName.text = string.Empty;
    }

    public void OnClick(){
        if(currWeaponID != -1) {
            PanelWeaponControler.m_pIns.ScrollToWeapon(currWeaponID);
        }
        AudioManager.PlaySound(AudioManager.SelectFilePath,0.1f);
    }
}
