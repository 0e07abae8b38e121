/*
 * Shows up to three fragment rewards (mech, weapon, hero) side by side. Show hides any entry whose
 * fragment or count is zero and fills each visible root's named children with a fresh icon and
 * label. It then spaces the visible roots horizontally according to how many are shown. Content is
 * filled only into children named "Root" and "Text", plus "Which" under the weapon root.
 */
using UnityEngine;

public class LootFragmentUI : MonoBehaviour {
	public Transform mechRoot;
	public Transform weaponRoot;
	public Transform heroRoot;
	
	public void Show(int heroFragment, int heroNum, int weaponFragment, int weaponNum, int mechFragment, int mechNum) {
		// A zero fragment id forces its count to zero, so that entry is hidden and skipped below.
		if(heroFragment == 0) {
			heroNum = 0;
		}
		if(weaponFragment == 0) {
			weaponNum = 0;
		}
		if(mechFragment == 0) {
			mechNum = 0;
		}
		// Counts the visible entries; the switch at the end uses this count to pick the layout.
		int currNum = 0;
		
		mechRoot.gameObject.SetActive(mechNum != 0);
		weaponRoot.gameObject.SetActive(weaponNum != 0);
		heroRoot.gameObject.SetActive(heroNum != 0);
		
		if(mechNum != 0) {
			MechData mechData = DataManager.Mechs.GetObject(FragmentUtils.GetFragmentBaseID(mechFragment));
			for(int i = 0; i < mechRoot.childCount; i++) {
				Transform childT = mechRoot.GetChild(i);
				if(childT.name.Equals("Root")) {
					childT.DestroyAllChild();
					Transform mechT = (Instantiate(mechData.HeadPrefab) as GameObject).transform;
					childT.AttachChild(mechT);
					// Raises every sprite in the new icon by 4 depth steps over the prefab's own
					// values.
					foreach(UI2DSprite s2D in mechT.GetComponentsInChildren<UI2DSprite>()) {
						s2D.depth += 4;
					}
				}
				else if(childT.name.Equals("Text")) {
					// A count of -1 shows the FragmentGET1 text; any other nonzero count leaves
					// the label empty.
					childT.GetComponent<UILabel>().text = mechNum == -1 ? GlobalText.FragmentGET1 : string.Empty;
				}
			}
			
			currNum++;
		}
		
		if(weaponNum != 0) {
			WeaponData weaponData = DataManager.Weapons.GetObject(FragmentUtils.GetFragmentBaseID(weaponFragment));
			for(int i = 0; i < weaponRoot.childCount; i++) {
				Transform childT = weaponRoot.GetChild(i);
				if(childT.name.Equals("Root")) {
					childT.DestroyAllChild();
					Transform weaponT = (Instantiate(weaponData.IconPrefab) as GameObject).transform;
					childT.AttachChild(weaponT);
					foreach(UI2DSprite s2D in weaponT.GetComponentsInChildren<UI2DSprite>()) {
						s2D.depth += 4;
					}
				}
				else if(childT.name.Equals("Text")) {
					childT.GetComponent<UILabel>().text = weaponNum == -1 ? GlobalText.FragmentGET1 : string.Empty;
				}
				else if(childT.name.Equals("Which")) {
					// Activates the child of "Which" whose name matches the fragment's
					// GetWhichFragment value as a string.
					childT.SetChildActive(FragmentUtils.GetWhichFragment(weaponFragment).ToString());
				}
			}
			
			currNum++;
		}
		
		if(heroNum != 0) {
			HeroData heroData = DataManager.Heroes.GetObject(FragmentUtils.GetFragmentBaseID(heroFragment));
			for(int i = 0; i < heroRoot.childCount; i++) {
				Transform childT = heroRoot.GetChild(i);
				if(childT.name.Equals("Root")) {
					childT.DestroyAllChild();
					// Hero heads are borrowed from the pool by path rather than instantiated from
					// a prefab reference.
					Transform heroT = (PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath)).transform;
					childT.AttachChild(heroT);
					foreach(UI2DSprite s2D in heroT.GetComponentsInChildren<UI2DSprite>()) {
						s2D.depth += 4;
					}
				}
				else if(childT.name.Equals("Text")) {
					childT.GetComponent<UILabel>().text = heroNum == -1 ? GlobalText.FragmentGET1 : string.Empty;
				}
			}
			
			currNum++;
		}
		
		switch(currNum) {
		case 1:
			mechRoot.localPosition = new Vector3(-50, 0, 0);
			weaponRoot.localPosition = new Vector3(-50, 0, 0);
			heroRoot.localPosition = new Vector3(-50, 0, 0);
			break;
		// With two entries, mech sits left at -50 and hero right at +50. The weapon takes the left
		// slot when there is no mech (weapon and hero) and the right slot otherwise (mech and
		// weapon). Hidden roots are positioned too but stay inactive.
		case 2:
			mechRoot.localPosition = new Vector3(-50, 0, 0);
			heroRoot.localPosition = new Vector3(50, 0, 0);
			if(mechNum == 0) {
				weaponRoot.localPosition = new Vector3(-50, 0, 0);
			}
			else {
				weaponRoot.localPosition = new Vector3(50, 0, 0);
			}
			break;
		// With all three shown they sit at -85, 0 and +85.
		case 3:
			mechRoot.localPosition = new Vector3(-85, 0, 0);
			weaponRoot.localPosition = Vector3.zero;
			heroRoot.localPosition = new Vector3(85, 0, 0);
			break;
		}
	}
}
