/*
 * Runs the end-of-level draw panel with two groups of face-down cards: "General", bought with
 * gold, and "High", bought with gems. Each group has its own rising price list from the level
 * data. Show loads the level's EndSlotData rows into the two groups and pre-draws up to three
 * weighted prizes per group. ShowAll then reveals those prizes plus a few extra entries on random
 * cards, and ShowOver flips every card back and empties it. After Can_Click, each card click in
 * EndSlotUI calls GetOneData, which charges the current price and hands out the next pre-drawn
 * prize in draw order, and SlotResult passes it on. EndItem builds the visual for one prize inside
 * a card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class BattleStatsPanelEndSlot : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; EndSlotUI cards reach the panel only through this field.
    /// </summary>
    public static BattleStatsPanelEndSlot m_pIns;
    /// <summary>
    /// Template that EndItem.InitUI clones for each revealed prize.
    /// </summary>
    public Transform item_Transform;

    public Transform General;
    public Transform High;

    public UILabel generalsPrice;
    public UILabel highssPrice;

    /// <summary>
    /// Prices indexed by purchase number, with 0 for the first purchase; Show replaces both arrays
    /// from the level data.
    /// </summary>
    private int[] gPrice = new int[3] {0, 200, 500};
    private int[] hPrice = new int[3] {10, 20, 30};
    /// <summary>
    /// Price of the next General draw, shown in generalsPrice.
    /// </summary>
    private int currGold;
    private int currGem;

    private void Awake()
    {
        m_pIns = this;
    }

    private List<EndSlotData> generalsDatas;
    private List<EndSlotData> highssDatas;

    //初始化数据
    public void Show(LevelData _level)
    {
        // ClickCooldown counts down with Time.deltaTime, which would stay at zero with a time
        // scale of 0.
        Time.timeScale = 1;

        gPrice = Util.GetIntArrayFromString(_level.EndSlotGoldPrice);
        hPrice = Util.GetIntArrayFromString(_level.EndSlotGemPrice);
        levelID = _level.Id;

        AudioManager.Instance.PlayMusic(AudioManager.ShopBgMusicFilePath, 0f);
        gameObject.SetActive(true);
        // Purchases stay blocked until Can_Click is called.
        CanClick = false;
        generalsDatas = new List<EndSlotData>();
        foreach (EndSlotData data in DataManager.EndSlotDatas.Objects)
        {
            if (data.Id == levelID && data.IsGeneral)
            {
                generalsDatas.Add(data);
            }
        }
        highssDatas = new List<EndSlotData>();
        foreach (EndSlotData data in DataManager.EndSlotDatas.Objects)
        {
            if (data.Id == levelID && !data.IsGeneral)
            {
                highssDatas.Add(data);
            }
        }
        // These pre-drawn indices fix which prizes the player will actually receive and in what
        // order; ShowAll only puts them on display.
        GeneralsChouZhong = GetRandomIndex(generalsDatas, 3);
        HighsChouZhong = GetRandomIndex(highssDatas, 3);
        Animator ator = GetComponent<Animator>();
        ator.SetTrigger("Play");
        // The first draw costs the first entry of each array, and a price of 0 shows as free.
        currGold = gPrice[0];
        currGem = hPrice[0];
        ShowPrice(generalsPrice, currGold);
        ShowPrice(highssPrice, currGem);
    }

    /// <summary>
    /// A size of -1 means nothing is left: the text is cleared and the child objects hidden. A size
    /// of 0 shows the free text with the children hidden. Any other value shows "X" + size followed
    /// by GlobalText.Chouqu, with all children active; for example, 200 gives "X200" plus that
    /// text.
    /// </summary>
    void ShowPrice(UILabel label,int size)
    {
        if (size == -1)
        {
            label.transform.SetChildActive(string.Empty);
            label.text = string.Empty;
            return;
        }
        if (size == 0)
        {
            label.transform.SetChildActive(string.Empty);
            label.text = GlobalText.FREE + GlobalText.Chouqu;
            return;
        }
        label.text = "X" + size + GlobalText.Chouqu;
        label.transform.SetAllChildActive();
    }

    int levelID;

    /// <summary>
    /// Fills each group's cards in three steps, each time on a random still-empty card. First come
    /// the pre-drawn prizes, then the lowest-probability entry if it was not drawn, then up to two
    /// more random entries not yet shown. With three drawn prizes that gives up to six cards per
    /// group.
    /// </summary>
    public void ShowAll()
    {
        List<EndSlotUI> generals = new List<EndSlotUI>(General.GetComponentsInChildren<EndSlotUI>());
        List<EndSlotUI> highs = new List<EndSlotUI>(High.GetComponentsInChildren<EndSlotUI>());

        // Indices of entries not yet placed on a card, so the extra entries never repeat one
        // already shown.
        List<int> generalsNumLinshi = new List<int>();
        for (int i = 0; i < generalsDatas.Count; i++)
        {
            generalsNumLinshi.Add(i);
        }
        foreach (int result in GeneralsChouZhong)
        {
            EndSlotUI one = generals[Random.Range(0, generals.Count)];
            StartCoroutine(one.TweenFlop("InitUI", generalsDatas[result]));
            generals.Remove(one);
            generalsNumLinshi.Remove(result);
        }

        // Starting at 1 means only entries with a Probability below 1 qualify. On a tie the first
        // such entry wins, and if no entry is below 1 this step is skipped.
        float probability = 1;
        int minProbabilityIndex = -1;
        for (int i = 0; i < generalsDatas.Count; i++)
        {
            float p = generalsDatas[i].Probability;
            if (p < probability)
            {
                minProbabilityIndex = i;
                probability = p;
            }
        }
        if (minProbabilityIndex != -1 && !GeneralsChouZhong.Contains(minProbabilityIndex))
        {
            EndSlotUI one = generals[Random.Range(0, generals.Count)];
            StartCoroutine(one.TweenFlop("InitUI", generalsDatas[minProbabilityIndex]));
            generals.Remove(one);
            generalsNumLinshi.Remove(minProbabilityIndex);
        }

        for (int i = 0; i < 2; i++) //挑选两个装备
        {
            // Stops early once every entry is shown or every card is used.
            if (generalsNumLinshi.Count == 0 || generals.Count == 0)
            {
                break;
            }
            int resultIndex = generalsNumLinshi[Random.Range(0, generalsNumLinshi.Count)];
            EndSlotUI one = generals[Random.Range(0, generals.Count)];
            StartCoroutine(one.TweenFlop("InitUI", generalsDatas[resultIndex]));
            generals.Remove(one);
            generalsNumLinshi.Remove(resultIndex);
        }


        List<int> highsNumLinshi = new List<int>();
        for (int i = 0; i < highssDatas.Count; i++)
        {
            highsNumLinshi.Add(i);
        }
        foreach (int result in HighsChouZhong)
        {
            EndSlotUI one = highs[Random.Range(0, highs.Count)];
            StartCoroutine(one.TweenFlop("InitUI", highssDatas[result]));
            highs.Remove(one);
            highsNumLinshi.Remove(result);
        }

        probability = 1;
        minProbabilityIndex = -1;
        for (int i = 0; i < highssDatas.Count; i++)
        {
            float p = highssDatas[i].Probability;
            if (p < probability)
            {
                minProbabilityIndex = i;
                probability = p;
            }
        }
        if (minProbabilityIndex != -1 && !HighsChouZhong.Contains(minProbabilityIndex))
        {
            EndSlotUI one = highs[Random.Range(0, highs.Count)];
            StartCoroutine(one.TweenFlop("InitUI", highssDatas[minProbabilityIndex]));
            highs.Remove(one);
            highsNumLinshi.Remove(minProbabilityIndex);
        }

        for (int i = 0; i < 2; i++) //挑选两个装备
        {
            if (highsNumLinshi.Count == 0 || highs.Count == 0)
            {
                break;
            }
            int resultIndex = highsNumLinshi[Random.Range(0, highsNumLinshi.Count)];
            EndSlotUI one = highs[Random.Range(0, highs.Count)];
            StartCoroutine(one.TweenFlop("InitUI", highssDatas[resultIndex]));
            highs.Remove(one);
            highsNumLinshi.Remove(resultIndex);
        }
    }

    /// <summary>
    /// Flips every card in both groups and destroys its contents at the midpoint of the flip, which
    /// also clears each card's isUse.
    /// </summary>
    public void ShowOver()
    {
        EndSlotUI[] generals = General.GetComponentsInChildren<EndSlotUI>();
        EndSlotUI[] highs = High.GetComponentsInChildren<EndSlotUI>();
        foreach (EndSlotUI endSlotUi in generals)
        {
            StartCoroutine(endSlotUi.TweenFlop("DeletChild"));
        }
        foreach (EndSlotUI endSlotUi in highs)
        {
            StartCoroutine(endSlotUi.TweenFlop("DeletChild"));
        }
    }

    /// <summary>
    /// Enables purchases in GetOneData.
    /// </summary>
    public void Can_Click()
    {
        CanClick = true;
    }

    /// <summary>
    /// Pre-drawn prize indices into generalsDatas/highssDatas, which GetOneData consumes from the
    /// front.
    /// </summary>
    List<int> GeneralsChouZhong;
    List<int> HighsChouZhong;
    bool CanClick;

    /// <summary>
    /// Weighted draw without replacement, repeated count times. Each round sums the Probability of
    /// the entries not yet picked, scales Random.value by that sum and walks a running total,
    /// taking the first entry whose total exceeds the roll. With weights 0.5, 0.3 and 0.2, a roll
    /// of 0.6 skips entry 0 (total 0.5) and takes entry 1 (total 0.8); the next round sums only
    /// 0.7. When no weight is left, because all entries are picked or all are zero, it logs an
    /// error and returns the indices so far, so the list can hold fewer than count.
    /// </summary>
    private List<int> GetRandomIndex(List<EndSlotData> endSlotDatas, int count)
    {
        List<int> linshi = new List<int>();
        for (int j = 0; j < count; j++)
        {
            float sum = 0; //概率和
            for (int i = 0; i < endSlotDatas.Count; i++)
            {
                if (linshi.Contains(i))
                {
                    continue;
                }
                EndSlotData myEndSlotDatas = endSlotDatas[i];
                sum += myEndSlotDatas.Probability;
            }

            if (sum == 0)
            {
                Debug.LogError("Probability Sum is 0!");
                return linshi;
            }
            
            float randomNumber = Random.value * sum;
            float sumTemp = 0;
            for (int i = 0; i < endSlotDatas.Count; i++)
            {
                if (linshi.Contains(i))
                {
                    continue;
                }
                EndSlotData myEndSlotDatas = endSlotDatas[i];
                sumTemp += myEndSlotDatas.Probability;
                if (randomNumber < sumTemp)
                {
                    linshi.Add(i);
                    break;
                }
            }
        }
        return linshi;
    }


    /// <summary>
    /// Returns the next prize for the clicked group, or null when clicks are not yet enabled, the
    /// group is used up or the player cannot pay. Payment is taken before the prize is handed out,
    /// and the price label moves on to the next purchase.
    /// </summary>
    public SlotData GetOneData(bool isGeneral)
    {
        if (!CanClick)
        {
            return null;
        }
        int generalsCount = GeneralsChouZhong.Count;
        int highsCount = HighsChouZhong.Count;
        if (isGeneral)
        {
            if (generalsCount<=0)
            {
                DialogUIControl.Instance.ShowBuyFail(GlobalText.DialogTitleTip, "已抽完");
                return null;
            }
            // If funds are short, the gem purchase dialog opens and nothing is charged or used up.
            if (Util.CanBuy(currGold,0))
            {
                BattleScene.Instance.AddGoldAndGem(-currGold,0);
            }
            else
            {
                DialogUIControl.Instance.ShowBuyGemsDialog(true,currGold,0);
                return null;
            }

            // With three prizes drawn, this reports purchase number 1–3 for General (4 −
            // remaining) and 4–6 for High (7 − remaining).
            CollectInfoManager.EndSlotComplete("EndSlot"+(4-generalsCount)+"Complete", levelID.ToString());

            if (generalsCount > 1)
            {
                // Sets the price of the next purchase: with 3 remaining the first purchase sets
                // gPrice[1], and with 2 remaining, gPrice[2]. The last prize hides the price with
                // -1.
                currGold = gPrice[4 - generalsCount];
                ShowPrice(generalsPrice, currGold);
            }
            else
            {
                ShowPrice(generalsPrice, -1);
            }
            // Prizes are handed out in the order GetRandomIndex drew them.
            int temp = GeneralsChouZhong[0];
            GeneralsChouZhong.Remove(temp);
            return generalsDatas[temp];
        }
        else
        {
            if (highsCount <= 0)
            {
                DialogUIControl.Instance.ShowBuyFail(GlobalText.DialogTitleTip, "已抽完");
                return null;
            }
            if (Util.CanBuy(0, currGem))
            {
                BattleScene.Instance.AddGoldAndGem(0, -currGem);
            }
            else
            {
                DialogUIControl.Instance.ShowBuyGemsDialog(true, 0, currGem);
                return null;
            }

            CollectInfoManager.EndSlotComplete("EndSlot" + (7 - highsCount) + "Complete", levelID.ToString());

            if (highsCount > 1)
            {
                currGem = hPrice[4 - highsCount];
                ShowPrice(highssPrice, currGem);
            }
            else
            {
                ShowPrice(highssPrice, -1);
            }
            int temp = HighsChouZhong[0];
            HighsChouZhong.Remove(temp);
            return highssDatas[temp];
        }
    }

    /// <summary>
    /// Hides the panel, hands control back through BattleStatsPanelController.ShowTouch and stops
    /// the shop music that Show started.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        BattleStatsPanelController.m_pIns.ShowTouch();
        AudioManager.Instance.StopMusic();
    }

    /// <summary>
    /// 抽取物品的结果
    /// </summary>
    public void SlotResult(Item itemInfo)
    {
        Util.GetItem(itemInfo.Type, itemInfo.ExtraData, itemInfo.Num, true);
    }

    /// <summary>
    /// Shared click throttle for all cards; EndSlotUI sets it to 0.2 on each accepted click, and
    /// Update counts it down.
    /// </summary>
    public float ClickCooldown;

    private void Update()
    {
        if (ClickCooldown > 0)
        {
            ClickCooldown -= Time.deltaTime;
        }
    }
}

/// <summary>
/// Item subclass that draws one end-slot prize inside a card.
/// </summary>
[Serializable]
public class EndItem : Item
{
    public EndItem(SlotData s) : base(s)
    {
    }

    public EndItem(Item_Type type, int extraData, int num, float probability, string text) : base(type, extraData, num,
        probability, text)
    {
    }

    /// <summary>
    /// Clones the template under parent at height pos, names it after Text, activates the child
    /// layout that matches Type and fills it in. The label defaults to "X" + Num; fragment, hero
    /// and weapon types replace that with the item name and put an icon under the layout's "Root"
    /// child.
    /// </summary>
    public override void InitUI(Transform item_Transform, Transform parent, int pos)
    {
        Transform trans = Object.Instantiate(item_Transform) as Transform;
        trans.parent = parent;
        trans.localPosition = new Vector3(0, pos, 0);
        trans.localScale = Vector3.one;
        trans.localRotation = Quaternion.identity;
        trans.name = Text;

        UILabel label = null;
        string action;
        switch (Type)
        {
            case Item_Type.Gold:
                action = "SlotGold";
                break;
            case Item_Type.Gem:
                action = "SlotGem";
                break;

            case Item_Type.CharacterFragment:
                action = "SlotCharacterFragment";
                break;
            case Item_Type.WeaponFragment:
                action = "SlotWeaponFragment";
                break;
            case Item_Type.Medical:
                action = "SlotMedical";
                break;
            case Item_Type.Grenade:
                action = "SlotGrenade";
                break;
            case Item_Type.Character:
                action = "SlotCharacter";
                break;
            case Item_Type.Weapon:
                action = "SlotWeapon";
                break;
            // Any other type, Mech and MechFragment included, logs a warning and uses the gold
            // layout.
            default:
                Debug.LogWarning("UnKnown Slot Type:" + Type);
                action = "SlotGold";
                break;
        }
        Transform rootTransform = trans.SetChildActive(action);
        label = rootTransform.GetComponent<UILabel>();
        label.text = "X" + Num;
        switch (Type)
        {
            case Item_Type.CharacterFragment:
                // The fragment ID is reduced to its base hero ID for the lookup, and the fragment
                // number goes into the "Text" child.
                int fragmentId = FragmentUtils.GetFragmentBaseID(ExtraData);
                HeroData heroData = DataManager.Heroes.GetObject(fragmentId);
                GameObject fragmentHead = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
                rootTransform.FindChild("Root").AttachChild(fragmentHead.transform, true);
                fragmentHead.transform.localScale = Vector3.one;
                // Raises the icon's sprites by 4 depth so they sort above lower-depth widgets.
                foreach (UI2DSprite com in fragmentHead.GetComponentsInChildren<UI2DSprite>())
                {
                    com.depth = com.depth + 4;
                }
                label.text = heroData.Name;
                rootTransform.FindChild("Text").GetComponent<UILabel>().text =
                    GlobalText.HeroFragmentName + FragmentUtils.GetWhichFragment(ExtraData);
                break;

            case Item_Type.WeaponFragment:
                int weaponFragmentId = FragmentUtils.GetFragmentBaseID(ExtraData);
                WeaponData weaponData = DataManager.Weapons.GetObject(weaponFragmentId);
                GameObject fragmentIcon = Object.Instantiate(weaponData.IconPrefab) as GameObject;
                rootTransform.FindChild("Root").AttachChild(fragmentIcon.transform, true);
                foreach (UI2DSprite com in fragmentIcon.GetComponentsInChildren<UI2DSprite>())
                {
                    com.depth = com.depth + 4;
                }
                Transform whichTranform = rootTransform.FindChild("Which");
                // Activates the child of "Which" named after the fragment number.
                whichTranform.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData) + "");
                label.text = weaponData.Name;
                rootTransform.FindChild("Text").GetComponent<UILabel>().text =
                    GlobalText.WeaponFragmentName + FragmentUtils.GetWhichFragment(ExtraData);
                break;
            case Item_Type.Character:
                HeroData character = DataManager.Heroes.GetObject(ExtraData);
                GameObject heroHead = PoolManager.Instance.BorrowResource(character.PrefabHeadPath);
                rootTransform.FindChild("Root").AttachChild(heroHead.transform, true);
                heroHead.transform.localScale = Vector3.one;
                foreach (UI2DSprite com in heroHead.GetComponentsInChildren<UI2DSprite>())
                {
                    com.depth = com.depth + 4;
                }
                label.text = character.Name;
                break;
            case Item_Type.Weapon:
                WeaponData weapon = DataManager.Weapons.GetObject(ExtraData);
                GameObject weaponIcon = Object.Instantiate(weapon.IconPrefab) as GameObject;
                rootTransform.FindChild("Root").AttachChild(weaponIcon.transform, true);
                foreach (UI2DSprite com in weaponIcon.GetComponentsInChildren<UI2DSprite>())
                {
                    com.depth = com.depth + 4;
                }
                label.text = weapon.Name;
                break;
        }
    }
}
