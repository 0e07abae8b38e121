/*
 * Shows one short reward or tip popup at a time through a scene-wide singleton, and queues further
 * requests. Callers go through ShowItem, which either queues the request while a popup is up or
 * picks a ShowX helper by Item_Type; ShowTips skips that check and shows at once. Each helper
 * calls Show to activate the named child under OtherTransform, start the countdown and move the
 * panel on screen, then fills that child's labels and icons. Update counts the timer down and
 * parks the panel far off screen when it expires. On a later frame it pops the oldest queued entry
 * back into ShowItem. isShowing, ShowTimeLeftTemp and showQueue are the shared state that keeps
 * these steps in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleDialog : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; Instance returns whichever SimpleDialog woke last.
    /// </summary>
    private static SimpleDialog m_pIns;

    public static SimpleDialog Instance
    {
        get { return m_pIns; }
    }

    private bool isShowing = false;
    float ShowTimeLeft = 1f;
    /// <summary>
    /// Seconds left for the current popup; Show sets it and Update counts it down.
    /// </summary>
    float ShowTimeLeftTemp = 0f;
    public UI2DSprite bg;
    public Transform OtherTransform;
    /// <summary>
    /// Requests held while a popup is visible, oldest first; ShowItem caps the list at three.
    /// </summary>
    public List<SlotData> showQueue;

    void Awake()
    {
        m_pIns = this;
        transform.localPosition = Vector3.zero;
        // Hides the panel by moving it far to the side rather than disabling it; after this,
        // Update and Show only change the position.
        transform.localPosition = new Vector3(100000, 0, 0);
        isShowing = false;
        ShowTimeLeftTemp = 0f;
        showQueue = new List<SlotData>();

        // Starts inactive, so Update does not run until the first Show activates the object.
        gameObject.SetActive(false);
        TweenScale[] tws = GetComponentsInChildren<TweenScale>();
        foreach (var tw in tws)
        {
            // Stores each child tween's scale at Awake as its end value, so restarting a tween
            // always finishes at the scale laid out in the scene.
            tw.to = tw.transform.localScale;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isShowing)
        {
            ShowTimeLeftTemp -= RealTime.deltaTime;
            if (ShowTimeLeftTemp < 0f)
            {
                // The object stays active after the timer ends, which keeps Update polling the
                // queue.
                transform.localPosition = new Vector3(100000, 0, 0);
                isShowing = false;
            }
        }
        else
        {
            if (showQueue.Count == 0)
            {
                return;
            }
            // A dequeued entry reaches ShowItem while isShowing is false, so it displays at once
            // instead of being queued again. At most one entry starts per frame, and the next
            // waits until this popup's timer ends.
            SlotData data = showQueue[0];
            showQueue.Remove(data);
            ShowItem((Item_Type)data.Type, data.ExtraData, data.Amount);
        }
    }

    Transform Show(string other, float alpha = 1f)
    {
        // other names the child under OtherTransform to show; the ShowX helpers fill the Transform
        // this returns.
        Transform ot = OtherTransform.SetChildActive(other);
        gameObject.SetActive(true);
        if (other.Equals("Fighting"))
        {
            // Durations per layout: "Fighting" gets 1.6666 s and "Weapon" 0.75/0.3 = 2.5 s. Every
            // other layout gets ShowTimeLeft (1 s) and restarts this object's own TweenScale.
            ShowTimeLeftTemp = 1.6666f;
        }
        else if (other.Equals("Weapon"))
        {
            ShowTimeLeftTemp = 0.75f/0.3f;
        }
        else
        {
            ShowTimeLeftTemp = ShowTimeLeft;
            TweenScale tw = GetComponent<TweenScale>();
            tw.ResetToBeginning();
            tw.enabled = true;
        }
        isShowing = true;
        transform.localPosition = Vector3.zero;
        // Callers pass alpha 0 to hide the background image (Weapon, Fighting) and 1 for the
        // others.
        bg.color = new Color(1, 1, 1, alpha);
        return ot;
    }

    void ShowGold(int size)
    {
        Transform ot = Show("Gold", 1);
        ot.GetComponent<UILabel>().text = "x" + size;
    }

    void ShowGem(int size)
    {
        Transform ot = Show("Gem", 1);
        ot.GetComponent<UILabel>().text = "x" + size;
    }

    void ShowGrenade(int size)
    {
        Transform ot = Show("Grenade", 1);
        ot.GetComponent<UILabel>().text = "x" + size;
    }

    void ShowMedical(int size)
    {
        Transform ot = Show("Medical", 1);
        ot.GetComponent<UILabel>().text = "x" + size;
    }

    /// <summary>
    /// Shows a count label plus the head of the fragment's hero; FragmentUtils reduces FragmentID
    /// to that hero's base ID before the lookup.
    /// </summary>
    void ShowCharacterFragment(int size, int FragmentID)
    {
        Transform ot = Show("CharacterFragment", 1);
        ot.GetComponent<UILabel>().text = "x" + size;

        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Root"))
            {
                // Clears the previous icon first, because every popup of this layout reuses the
                // same Root child.
                child.DestroyAllChild();
                int BaseID = FragmentUtils.GetFragmentBaseID(FragmentID);
                GameObject as_load = PoolManager.Instance.BorrowResource(DataManager.Heroes.GetObject(BaseID).PrefabHeadPath);
                Transform dxz = as_load.transform;
                child.AttachChild(dxz, true);
            }
        }
    }

    void ShowWeaponFragment(int size, int FragmentID)
    {
        Transform ot = Show("WeaponFragment", 1);
        ot.GetComponent<UILabel>().text = "x" + size;

        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Root"))
            {
                child.DestroyAllChild();
                int BaseID = FragmentUtils.GetFragmentBaseID(FragmentID);
                Transform dxz = (Instantiate(DataManager.Weapons.GetObject(BaseID).IconPrefab) as GameObject).transform;
                child.AttachChild(dxz,true);
            }
            else if (child.name.Equals("Which"))
            {
                // Activates the child of Which named after the fragment number; for example,
                // fragment 2 activates child "2".
                child.SetChildActive(FragmentUtils.GetWhichFragment(FragmentID) + "");
            }
            else if (child.name.Equals("BujianText"))
            {
                child.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(FragmentID);
            }
        }
    }

    void ShowCharacter(int size, int heroID)
    {
        Transform ot = Show("Character", 1);
        ot.GetComponent<UILabel>().text = "x" + size;

        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Root"))
            {
                child.DestroyAllChild();
                GameObject as_load = PoolManager.Instance.BorrowResource(DataManager.Heroes.GetObject(heroID).PrefabHeadPath);
                Transform dxz = as_load.transform;
                child.AttachChild(dxz, true);
            }
        }
    }

    void ShowWeapon(int size, int weaponID)
    {
        // The Weapon layout sets no count label; it shows the weapon icon and name on a
        // transparent background.
        Transform ot = Show("Weapon", 0);
        WeaponData weapon = DataManager.Weapons.GetObject(weaponID);

        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Root"))
            {
                child.DestroyAllChild();
                Transform dxz = (Instantiate(weapon.IconPrefab) as GameObject).transform;
                child.AttachChild(dxz, true);
                foreach (UI2DSprite com in child.GetComponentsInChildren<UI2DSprite>())
                {
                    // Raises each sprite of the new icon by 4 depth so it sorts above lower-depth
                    // widgets in the panel.
                    com.depth = com.depth + 4;
                }
            }
            else if (child.name.Equals("Text"))
            {
                child.GetComponent<UILabel>().text = weapon.Name;
            }
        }
    }

    /// <summary>
    /// Reuses the "Character" layout and fills Root with the mech's head prefab instead of a hero
    /// head.
    /// </summary>
    void ShowMech(int size, int heroID)
    {
        Transform ot = Show("Character", 1);
        ot.GetComponent<UILabel>().text = "x" + size;

        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Root"))
            {
                child.DestroyAllChild();
                Transform dxz = (Instantiate(DataManager.Mechs.GetObject(heroID).HeadPrefab) as GameObject).transform;
                child.AttachChild(dxz, true);
            }
        }
    }

    void ShowMechFragment(int size, int FragmentID)
    {
        Transform ot = Show("MechFragment", 1);
        ot.GetComponent<UILabel>().text = "x" + size;

        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Root"))
            {
                child.DestroyAllChild();
                int BaseID = FragmentUtils.GetFragmentBaseID(FragmentID);
                Transform dxz = (Instantiate(DataManager.Mechs.GetObject(BaseID).HeadPrefab) as GameObject).transform;
                child.AttachChild(dxz, true);
            }
        }
    }

    void ShowTJL(int size)
    {
        Transform ot = Show("TJL", 1);
        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Text"))
            {
                // Fixed text for the reset notice.
                child.GetComponent<UILabel>().text = "副本已重置";
            }
        }
    }

    void ShowFighting(int old, int newFighting)
    {
        // ShowItem passes ExtraData as old and Num as newFighting.
        Transform ot = Show("Fighting", 0);
        // Turning the child off and on gives its components a fresh OnDisable/OnEnable even when
        // it was already active.
        ot.gameObject.SetActive(false);
        ot.gameObject.SetActive(true);
        for (int i = 0; i < ot.childCount; i++)
        {
            Transform child = ot.GetChild(i);
            if (child.name.Equals("Text"))
            {
                UILabel label = child.GetComponent<UILabel>();
                label.text = old.ToString();
                StartCoroutine(AddTextNum(label,old,newFighting,0.6f));

            }
        }
    }

    /// <summary>
    /// Counts a label from oldText to newText over duration seconds after a 0.2 s delay, playing a
    /// tick sound at every step. With old 1000, new 1600 and duration 0.6, at t = 0.3 the label
    /// reads 1000 + 600 × 0.3 / 0.6 = 1300. The loop stops before t reaches duration, so the final
    /// line writes newText exactly.
    /// </summary>
    IEnumerator AddTextNum(UILabel label,float oldText,float newText, float duration = 0.2f)
    {
        yield return new WaitForSeconds(0.2f);
        float t = 0f;
        while (t < duration)
        {
            label.text = (int)(oldText + (newText - oldText) * t / duration) + "";
            AudioManager.PlaySound(AudioManager.PowerAddFilePath, 0.1f);
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        label.text = newText.ToString();
    }

    /// <summary>
    /// Entry point for free text; it neither checks isShowing nor uses the queue, and it restarts
    /// the timer.
    /// </summary>
    public void ShowTips(string tips)
    {
        Transform ot = Show("Text", 1);
        ot.GetComponentInChildren<UILabel>().text = tips;
    }

    /// <summary>
    /// Queues the request while a popup is visible and shows it at once otherwise. A type with no
    /// case here is dropped without showing anything.
    /// </summary>
    public void ShowItem(Item_Type type, int ExtraData, int Num)
    {
        if (gameObject == null)
        {
            return;
        }
        if (isShowing)
        {
            // Keeps at most three pending: when three are queued, the oldest is dropped before the
            // new one is added.
            if (showQueue.Count>2)
            {
                showQueue.RemoveAt(0);
            }
            SlotData data = new SlotData();
            data.Type = (int)type;
            data.ExtraData = ExtraData;
            data.Amount = Num;
            showQueue.Add(data);
            return;
        }
        switch(type)
        {
            case Item_Type.Gold:
                ShowGold(Num);
                break;
            case Item_Type.Gem:
                ShowGem(Num);
                break;
            case Item_Type.Medical:
                ShowMedical(Num);
                break;
            case Item_Type.Grenade:
                ShowGrenade(Num);
                break;
            case Item_Type.WeaponFragment:
                ShowWeaponFragment(Num, ExtraData);
                break;
            case Item_Type.CharacterFragment:
                ShowCharacterFragment(Num, ExtraData);
                break;
            case Item_Type.Character:
                ShowCharacter(Num, ExtraData);
                break;
            case Item_Type.Weapon:
                ShowWeapon(Num, ExtraData);
                break;
            case Item_Type.Mech:
                ShowMech(Num, ExtraData);
                break;
            case Item_Type.MechFragment:
                ShowMechFragment(Num, ExtraData);
                break;
            case Item_Type.TJL:
                ShowTJL(Num);
                break;
            case Item_Type.Fighting:
                ShowFighting(ExtraData, Num);
                break;
        }
    }
}
