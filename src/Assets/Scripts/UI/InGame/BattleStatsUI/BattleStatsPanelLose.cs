/*
 * Shows the defeat panel. Show logs the failure and calls Recommend, which fills a tip label and
 * may offer one weapon or hero the player lacks from the level's recommendation lists, at a
 * possible discount. Recommend stores the chosen item and its Gold, Gem and Price costs in fields.
 * OnBuyClick charges those costs, and Buy_Success grants, equips and saves. So OnBuyClick depends
 * on Recommend having run and having picked something. If nothing is recommended, only the dead
 * panel shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelLose : MonoBehaviour
{

    public GameObject dead;
    public GameObject recommend;
    public GameObject content;

    /// <summary>
    /// Chooses which of _weaponData or _heroData the purchase uses; set by Recommend.
    /// </summary>
    bool RecommendWeaponFlag = false;
    WeaponData _weaponData;
    HeroData _heroData;
    int Gold;
    int Gem;
    int Price;
    /// <summary>
    /// Multiplier for gem and gold offers: 20% off, rounded down, minimum 1.
    /// </summary>
    float discount = 0.8f;

    public void Show()
    {
        LevelData levelData = BattleScene.Instance.levelData;
        Recommend(levelData);
        //记录失败次数
        CollectInfoManager.LevelFailed(new string[] { levelData.Id.ToString() });
    }

    void ShowGift()
    {
        GiftData data = DataManager.GiftDatas.GetObject(15);

        if (UnityEngine.Random.value < 0.5f && !GameRunningData.Instance.CharactersBuyFlag.Contains(data.Gift2ExtraData))
        {
            GiftUIControl.Instance.ShowJUESE(data,null, null,null);
        }
        else
        {
            List<GiftData> datas = new List<GiftData>();
            foreach (GiftData d in DataManager.GiftDatas.Objects)
            {
                if (d.Type == 4 && !Util.IsHaveWeapon(d.Gift1ExtraData))
                {
                    datas.Add(d);
                }
            }

            if (datas.Count > 0)
            {
                GiftUIControl.Instance.ShowWUQI(datas[UnityEngine.Random.Range(0, datas.Count)],null, null);
            }
        }
    }

    void Recommend(LevelData levelData)
    {
        // Each of the three recommendation slots counts only when it is positive and not already
        // owned, and is stored as its original ID. Duplicates are not filtered, which makes a
        // repeated ID more likely to be picked.
        List<int> weapons = new List<int>();
        {
            if (levelData.Recommend1 > 0 && !Util.IsHaveWeapon(levelData.Recommend1))
            {
                weapons.Add(Util.GetOriginalID(levelData.Recommend1));
            }

            if (levelData.Recommend2 > 0 && !Util.IsHaveWeapon(levelData.Recommend2))
            {
                weapons.Add(Util.GetOriginalID(levelData.Recommend2));
            }

            if (levelData.Recommend3 > 0 && !Util.IsHaveWeapon(levelData.Recommend3))
            {
                weapons.Add(Util.GetOriginalID(levelData.Recommend3));
            }
        }

        List<int> heroes = new List<int>();
        {
            if (levelData.RecommendHero1 > 0 && !Util.IsHaveHeroOrMech(levelData.RecommendHero1))
            {
                heroes.Add(Util.GetOriginalID(levelData.RecommendHero1));
            }

            if (levelData.RecommendHero2 > 0 && !Util.IsHaveHeroOrMech(levelData.RecommendHero2))
            {
                heroes.Add(Util.GetOriginalID(levelData.RecommendHero2));
            }

            if (levelData.RecommendHero3 > 0 && !Util.IsHaveHeroOrMech(levelData.RecommendHero3))
            {
                heroes.Add(Util.GetOriginalID(levelData.RecommendHero3));
            }
        }

        content.SetActive(true);
        // Level type 2 shows a random general tip; other types show the level's own mission tip.
        if (levelData.Type == 2)
        {
            content.GetComponent<UILabel>().text = GlobalText.TipsText[UnityEngine.Random.Range(0, GlobalText.TipsText.Length)];
        }
        else
        {
            content.GetComponent<UILabel>().text = levelData.MissionTips;
        }

        // With nothing to recommend, the dead view replaces the offer and no costs are set.
        if (weapons.Count == 0 && heroes.Count == 0)
        {
            dead.SetActive(true);
            recommend.SetActive(false);
            return;
        }

        // With only one list non-empty, that kind is offered; with both non-empty, a coin flip
        // decides.
        if (weapons.Count == 0 && heroes.Count != 0)
        {
            RecommendWeaponFlag = false;
        }
        else if(weapons.Count != 0 && heroes.Count == 0)
        {
            RecommendWeaponFlag = true;
        }
        else
        {
            RecommendWeaponFlag = UnityEngine.Random.value < .5f;
        }


        dead.SetActive(false);
        recommend.SetActive(true);

        GameObject tip = null;
        Transform wbar = null;
        Transform hbar = null;
        Transform price = null;
        Transform OriginalPrice = null;
        GameObject time = null;

        // find
        {
            // Finds the offer widgets by child name. A missing child leaves its variable null, and
            // using it below would throw.
            for(int i = 0; i < recommend.transform.childCount; i++)
            {
                GameObject child = recommend.transform.GetChild(i).gameObject;
                if (child.name.Equals("WeaponTip"))
                {
                    tip = child;
                }
                else if(child.name.Equals("WeaponBar"))
                {
                    wbar = child.transform;
                }
                else if (child.name.Equals("HeroBar"))
                {
                    hbar = child.transform;
                }
                else if (child.name.Equals("Price"))
                {
                    price = child.transform;
                }
                else if (child.name.Equals("OriginalPrice"))
                {
                    OriginalPrice = child.transform;
                }
                else if (child.name.Equals("limited time discount！"))
                {
                    time = child;
                }
            }
        }

        wbar.gameObject.SetActive(RecommendWeaponFlag);
        hbar.gameObject.SetActive(!RecommendWeaponFlag);
        // Picks a random entry, instantiates its icon under the weapon bar, and raises every
        // sprite's depth by 4 so the icon draws above the bar.
        if (RecommendWeaponFlag)
        {
            int weaponID = weapons[UnityEngine.Random.Range(0, weapons.Count)];
            _weaponData = DataManager.Weapons.GetObject(weaponID);
            Transform child = ((GameObject)GameObject.Instantiate(_weaponData.IconPrefab)).transform;
            wbar.AttachChild(child, true);
            child.localPosition = Vector3.zero;
            child.localEulerAngles = Vector3.zero;
            child.localScale = Vector3.one * 1.7f;

            foreach (UI2DSprite i in child.GetComponentsInChildren<UI2DSprite>())
            {
                i.depth += 4;
            }

            tip.SetActive(true);
            tip.GetComponent<UILabel>().text = _weaponData.Name;

            // A locked weapon is offered at its unlock cost plus money price; an unlocked one at
            // its gold and gem price, with no money price.
            if (Util.GetWeaponIsLock(_weaponData))
            {
                Gold = _weaponData.UnlockGold;
                Gem = _weaponData.UnlockGems;
                Price = _weaponData.PriceMoney;
            }
            else
            {
                Gold = _weaponData.PriceGold;
                Gem = _weaponData.PriceGems;
                Price = 0;
            }
        }
        else
        {
            int heroID = heroes[UnityEngine.Random.Range(0, heroes.Count)];
            _heroData = DataManager.Heroes.GetObject(heroID);
            // Hero heads come from the pool rather than being instantiated.
            Transform child = PoolManager.Instance.BorrowResource(_heroData.PrefabHeadPath).transform;
            hbar.AttachChild(child, true);
            child.localPosition = Vector3.zero;
            child.localEulerAngles = Vector3.zero;
            child.localScale = Vector3.one * 1.2f;

            foreach (UI2DSprite i in child.GetComponentsInChildren<UI2DSprite>())
            {
                i.depth += 4;
            }

            tip.SetActive(true);
            tip.GetComponent<UILabel>().text = _heroData.Name;

            Gold = _heroData.PriceGold;
            Gem = _heroData.PriceGem;
            Price = _heroData.PriceMoney;
        }

        // Price order is money, then gems, then gold. A money price hides the discount widgets and
        // shows the money amount alone.
        if (Price > 0)
        {
            time.SetActive(false);
            OriginalPrice.gameObject.SetActive (false);

            Transform cd = price.SetChildActive("Money");
            cd.GetComponent<UILabel>().text = Price.ToString();
        }
        else if (Gem > 0)
        {
            // Shows the full gem price as the original, then the discounted price, e.g. 5 gems
            // become (int)(5 * 0.8) = 4, and 1 gem becomes max(1, 0) = 1. Gold is zeroed, so only
            // gems are charged.
            Transform cd = OriginalPrice.SetChildActive("Gem");
            cd.GetComponent<UILabel>().text = Gem.ToString();

            Gem = Mathf.Max(1, (int)(Gem * discount));
            Gold = 0;

            Transform cd2 =  price.SetChildActive("Gem");
            cd2.GetComponent<UILabel>().text = Gem.ToString();
        }
        else
        {
            // Gold-only offer gets the same discount, e.g. 999 gold becomes (int)799.2 = 799.
            Transform cd =  OriginalPrice.SetChildActive("Gold");
            cd.GetComponent<UILabel>().text = Gold.ToString();

            Gold = Mathf.Max(1, (int)(Gold * discount));

            Transform cd2 = price.SetChildActive("Gold");
            cd2.GetComponent<UILabel>().text = Gold.ToString();
        }
    }

    public void OnBuyClick()
    {
        // Deducts only when Util.CanBuy approves. Otherwise it opens the buy-gems dialog with the
        // needed amounts and returns without granting anything.
        if (Util.CanBuy(Gold, Gem))
        {
            GameRunningData.Instance.GoldSize -= Gold;
            GameRunningData.Instance.GemSize -= Gem;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(true, Gold, Gem, null);
            return;
        }

        Buy_Success();
    }

    // 购买成功
    void Buy_Success()
    {
        // Grants whichever kind Recommend chose and records its Id as the last bought weapon or
        // hero.
        if (RecommendWeaponFlag)
        {
            GameRunningData.Instance.BuyWeaponID = _weaponData.Id;
            Util.GetItem(Item_Type.Weapon, _weaponData.Id, 1, false);
            Util.EquipWeapon(_weaponData.Id);
        }
        else
        {
            GameRunningData.Instance.BuyHeroID = _heroData.Id;
            Util.GetItem(Item_Type.Character, _heroData.Id, 1, false);
            // A bought hero becomes the current hero, and weapon slot 0 is replaced with the ID
            // Util.GetCurrMaxID gives for that hero's favorite weapon, with 100 ammo and 2 ammo
            // boxes.
            GameRunningData.Instance.HeroId = _heroData.Id;

            int favoriteWeaponId = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
            GameRunningData.Instance.Weapons[0] = new BattleWeapon()
            {
                WeaponId = Util.GetCurrMaxID(true, favoriteWeaponId),
                Ammo = 100,
                AmmoBox = 2
            };
        }

        // Saves before continuing, so the purchase persists even if the panel closes right away.
        GameRunningData.Save();

        BattleStatsPanelController.m_pIns.OnClickContinue();
    }
}
