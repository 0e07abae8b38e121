/*
 * Shows one full hero model in a larger carousel. InitData borrows the hero prefab from the pool,
 * parents it under hero_root, sets ignoreUpdate on its Hero, equips the favorite weapon, disables
 * its 2D collider and places items 250 units apart. SetHeroShow switches between the centered look
 * and the background look. The centered look uses sort order 2, a running animator and the shown
 * name. The background look uses sort order 0, a paused animator and a blank name. ScrollToThis
 * springs the panel onto this item and notifies PanelHeroControler. Lock state dims the sprites,
 * and ChangeWeapon reapplies the dim after rebuilding the weapon.
 */
using UnityEngine;

public class HeroItemScript : MonoBehaviour {
    public int m_id;
    public HeroIconScript.CHARACTER_STATE m_characterflag { get; set; }
    public UILabel hero_name;
    public Transform hero_root;
    private Transform heroTransform;

    private HeroData m_HeroData;
    private Hero hero;

    // Use this for initialization
    public void InitData(int id,HeroData characterData,HeroIconScript.CHARACTER_STATE characterflag)
    {
        m_id = id;
        m_HeroData = characterData;
        hero_root.DestroyAllChild();
        heroTransform = PoolManager.Instance.BorrowResource(m_HeroData.PrefabPath).transform;
        hero_root.AttachChild(heroTransform, true);
        heroTransform.localPosition = Vector3.zero;
        hero = heroTransform.GetComponent<Hero>();
        hero.ignoreUpdate = true;
        // Needs hero to be assigned first. It runs before SetCharacterState, so it still sees the
        // previous state; on the first init that value is 0, and SetCharacterState does the
        // dimming.
        ChangeWeapon(m_HeroData.FavoriteWeaponID);
        var collider = heroTransform.GetComponent<BoxCollider2D>();
        if (collider != null)
            collider.enabled = false;
        // The name stays blank until SetHeroShow(true) fills it in.
        hero_name.text = string.Empty;
        // Offset by one, so Quality 1 reads entry 2; both color arrays need at least Quality + 2
        // entries.
        hero_name.gradientTop = GlobalText.WeaponNameTopColor[characterData.Quality + 1];
        hero_name.gradientBottom = GlobalText.WeaponNameBottomColor[characterData.Quality + 1];
        // For example, id 2 gives x = 500.
        this.transform.localPosition = new Vector3(250 * m_id, 0, 0);
        SetCharacterState(characterflag);
    }

    public void ScrollToThis()
    {
        UIPanel p = transform.parent.parent.GetComponent<UIPanel>();
        if (p != null)
        {
            UIScrollView sw = p.GetComponent<UIScrollView>();
            // The negated position of the item in panel space is the panel offset that puts the
            // item at the panel's origin.
            Vector3 co = -p.cachedTransform.InverseTransformPoint(transform.position);
            if (!sw.canMoveHorizontally) co.x = p.cachedTransform.localPosition.x;
            if (!sw.canMoveVertically) co.y = p.cachedTransform.localPosition.y;
            SpringPanel.Begin(p.cachedGameObject, co, 6.0f);

            // Called right after the spring starts, not when it finishes.
            PanelHeroControler.m_pIns.OnCenterCallback(gameObject);
        }
    }

    public void SetHeroShow(bool isShow)
    {
        // Does nothing before InitData has assigned hero.
        if (hero == null)
            return;

        var animator = hero.animator;
        if (isShow)
        {
            foreach (var spriteRenderer in heroTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.sortingLayerName = "Characters";
                spriteRenderer.sortingOrder = 2;
            }
            if (animator != null)
            {
                animator.speed = 1;
                // Sets the animator's weaponType to the AnimType of the favorite weapon's data, so
                // the pose follows the equipped weapon.
                animator.SetInteger("weaponType", DataManager.Weapons.GetObject(m_HeroData.FavoriteWeaponID).AnimType);
            }
            hero_name.text = m_HeroData.Name;
        }
        else
        {
            foreach (var spriteRenderer in heroTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.sortingLayerName = "Characters";
                spriteRenderer.sortingOrder = 0;
            }
            if (animator != null)
            {
                // A speed of 0 freezes the current frame instead of resetting it.
                animator.speed = 0;
            }
            hero_name.text = string.Empty;
        }
    }

    public void ChangeWeapon(int WeaponID)
    {
        // Written to the shared HeroData even when hero is null, so a later InitData equips this
        // weapon.
        m_HeroData.FavoriteWeaponID = WeaponID;
        if (hero == null)
            return;
        // Only the first of the four slots is filled, with fixed ammo values; weaponIndex 0 then
        // selects it.
        hero.weapons = new BattleWeapon[] { new BattleWeapon{ WeaponId = WeaponID, Ammo = 100, AmmoBox = 2 }, null, null, null };
        hero.weaponIndex = 0;
        hero.UpdateWeapon(null, false);
        // Uses the stored state, because this method runs on its own as well as from InitData.
        if (m_characterflag == HeroIconScript.CHARACTER_STATE.LOCK)
        {
            foreach (var spriteRenderer in heroTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.color = new Color(0.27f, 0.27f, 0.27f, 1.0f);
            }
        }
    }
    void OnClick()
    {
        PanelHeroControler.m_pIns.ScrollByID(m_id);
    }
    public void SetCharacterState(HeroIconScript.CHARACTER_STATE characterflag)
    {

        // Reads heroTransform, so InitData must have run first.
        if (characterflag == HeroIconScript.CHARACTER_STATE.LOCK)
        {
            foreach (var spriteRenderer in heroTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.color = new Color(0.27f, 0.27f, 0.27f, 1.0f);
            }
        }
        // Color.white is restored only on a transition out of LOCK, which matches the rule in
        // HeroIconScript.
        if (m_characterflag == HeroIconScript.CHARACTER_STATE.LOCK && (characterflag != HeroIconScript.CHARACTER_STATE.LOCK))
        {
            foreach (var spriteRenderer in heroTransform.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.color = Color.white;
            }
        }
        m_characterflag = characterflag;
    }
}
