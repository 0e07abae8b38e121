/*
 * Shows a weapon's level number, or a max flag once its level id reaches the given max.
 */
using UnityEngine;

public class WeaponLevel : MonoBehaviour {
    public GameObject maxFlag;
    public UILabel level;
    
    private void Start() {

    }

    public void UpdateLevel(int weaponID, int max) {
        gameObject.SetActive(true);
        var id = Util.GetWeaponHeroLevelID(weaponID);
        // Reaching the max counts as max: with max 10, level 10 shows the flag.
        if(id < max) {
            level.gameObject.SetActive(true);
            maxFlag.SetActive(false);
            level.text = id.ToString();
        } else {
            level.gameObject.SetActive(false);
            maxFlag.SetActive(true);
        }
    }
}
