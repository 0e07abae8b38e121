/*
 * Fills a gift panel that pairs a weapon with a hero: it lets the base Gift fill the shared
 * labels, then rewrites or adds the weapon, hero, title and price children. The hero preview is
 * borrowed from the pool, armed with its favorite weapon and sorted into the dialog or UI layer
 * depending on isDialog.
 */
using UnityEngine;

public class ChaoZhiGift : Gift
{
    /// <summary>
    /// When true, the hero preview's sprites go to the "DialogUI" sorting layer above the dialogs;
    /// when false, to "UI" with order 1.
    /// </summary>
    public bool isDialog = false;
    public override Transform Show(GiftData _giftData)
    {
        WeaponData weaponData = DataManager.Weapons.GetObject(_giftData.Gift1ExtraData);
        HeroData heroData = DataManager.Heroes.GetObject(_giftData.Gift2ExtraData);
        BuyData buyData = DataManager.GetBuyDataByID(_giftData.BuyID);

        // The base call runs first, so the Gift1Text label it set to the gift text is overwritten
        // below with the weapon name.
        Transform t = base.Show(_giftData);
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject go = t.GetChild(i).gameObject;
            //礼包名
            if (go.name.Equals("Gift1Text"))
            {
                go.GetComponent<UILabel>().text = weaponData.Name;
                go.transform.FindChild("Own").gameObject.SetActive(Util.IsHaveWeapon(weaponData.Id));
                Transform root = go.transform.FindChild("Root");
                // Root is emptied before attaching, so repeated Show calls start from an empty
                // Root.
                root.DestroyAllChild();
                Transform icon = (Instantiate(weaponData.IconPrefab) as GameObject).transform;
                root.AttachChild(icon);

                // 升高图集深度，防止遮挡
                UI2DSprite[] sps = icon.GetComponentsInChildren<UI2DSprite>();
                foreach (UI2DSprite sp in sps)
                {
                    sp.depth += 4;
                }
            }
            //英雄
            else if (go.name.Equals("Hero"))
            {
                Transform root = go.transform.FindChild("Root");
                root.DestroyAllChild();
                Transform hero = PoolManager.Instance.BorrowResource(heroData.PrefabPath).transform;
                root.AttachChild(hero);

                Hero h = hero.GetComponent<Hero>();
                h.ignoreUpdate = true;
                // The preview gets four weapon slots with only the first filled (favorite weapon,
                // 100 ammo, 2 boxes), and weaponIndex 0 selects it before UpdateWeapon runs.
                h.weapons = new BattleWeapon[4] { new BattleWeapon() { WeaponId = heroData.FavoriteWeaponID, Ammo = 100, AmmoBox = 2 }, null, null, null };
                h.weaponIndex = 0;
                h.UpdateWeapon(null, false);


                if (DialogUIControl.Instance != null)
                {
                    // currMaxDepth is raised once per hero before the loop, so all of this hero's
                    // sprites share the new top order.
                    DialogUIControl.currMaxDepth++;
                }

                SpriteRenderer[] spriteRenderers = hero.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer spriteRenderer in spriteRenderers)
                {
                    if (isDialog)
                    {
                        spriteRenderer.sortingLayerName = "DialogUI";
                        if (DialogUIControl.Instance != null)
                        {
                            spriteRenderer.sortingOrder = DialogUIControl.currMaxDepth;
                        }
                        else
                        {
                            // With no DialogUIControl instance, the sprites sit one order above
                            // this object's UIPanel; that path needs a UIPanel on the same object.
                            spriteRenderer.sortingOrder = GetComponent<UIPanel>().sortingOrder + 1;
                        }
                    }
                    else
                    {
                        spriteRenderer.sortingLayerName = "UI";
                        spriteRenderer.sortingOrder = 1;
                    }

                    if (spriteRenderer.gameObject.name.Equals("Shadow"))
                    {
                        spriteRenderer.gameObject.SetActive(false);
                    }
                }

                Animator animator = hero.GetComponentInChildren<Animator>();
                animator.speed = 1;
                // The animator's weaponType comes from the favorite weapon's AnimType, so the pose
                // matches the weapon set above.
                animator.SetInteger("weaponType", DataManager.Weapons.GetObject(heroData.FavoriteWeaponID).AnimType);

                BoxCollider2D boxCollider = hero.GetComponent<BoxCollider2D>();
                if (boxCollider != null)
                {
                    boxCollider.enabled = false;
                }
            }
            //标题
            else if (go.name.Equals("Title"))
            {
                go.transform.SetChildActive(_giftData.Id.ToString());
            }
            //大礼包价格
            else if (go.name.Equals("Price"))
            {
                // The price child is hidden when PriceGem is zero or less, though its text is
                // still set.
                go.SetActive(_giftData.PriceGem > 0);
                go.GetComponent<UILabel>().text = _giftData.PriceGem.ToString();
            }
            else if (go.name.Equals("Text5"))
            {
                // The Text5 label shows the real-money price from the BuyID record, placed into
                // the ZhouMoText format.
                go.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, buyData.Price.ToString());
            }
        }

        return t;

    }
}
