/*
 * Builds the shop panel's gold grid and gem grid from buy records 1 to 8, with an optional gift
 * tile on each grid. Init reads gift 15. If that gift's Gift2ExtraData is already in
 * CharactersBuyFlag, the gift tiles are skipped and the layout shrinks by one slot. Purchase
 * callbacks call Init again, which rebuilds both grids from scratch. Show360 tweens the panel out
 * to x = -1000 and back. While the panel is enabled, OnButtonClick listens to MainButton group 5
 * and switches between the gold tab and the gem tab.
 */
using UnityEngine;

public class PaneBuyControler : MonoBehaviour {
    

    public  Transform m_GeneralGoldBoxUIGrid;
    public Transform m_GeneralGemBoxUIGrid;

    public MainButton[] mbs;

    /// <summary>
    /// Tracks whether the panel is tweened out, so that OnbuttonClick can toggle it.
    /// </summary>
    private bool Showing360;

	// Use this for initialization
	void Start () {
        Init();
	}

    public void Init()
    {
        Showing360 = false;
        var totalCount = 4;
        var rightGiftShow = true;
        // This gift record is used both for the ownership check and for both gift tiles.
        var giftdata = DataManager.GiftDatas.GetObject(15);

		if(GameRunningData.Instance.CharactersBuyFlag.Contains(giftdata.Gift2ExtraData))
        {
            rightGiftShow = false;
            totalCount = 3;
        }
        // Clearing first keeps a repeated Init from adding duplicate tiles.
        m_GeneralGoldBoxUIGrid.DestroyAllChild();
        m_GeneralGemBoxUIGrid.DestroyAllChild();
        int gemCount = 0;
        int goldCount = 0;
        // Buy ids run from 1 to 8. Gold takes precedence when a record has both Gold and Gem. A
        // record with neither is borrowed and initialized but attached to neither grid.
        for (int i = 1; i < 9; i++)
        {
            var data = DataManager.GetBuyDataByID(i);
            Transform trans = PoolManager.Instance.BorrowResource(PoolManager.BuyBoxFilePath).transform;
            
            if (data.Gold > 0)
            {
                m_GeneralGoldBoxUIGrid.AttachChild(trans, true);
                // Tiles are placed right to left, 155 apart. With the gift shown, totalCount is 4:
                // the first tile lands at 620, the count then skips 1, and the rest land at 310,
                // 155 and 0, leaving 465 for the gift. Without the gift, the tiles land at 465,
                // 310, 155 and 0.
                trans.localPosition = new Vector3(155 * (totalCount - goldCount), 22, 0);
                
                ++goldCount;
                if (goldCount == 1 && rightGiftShow)
                {
                    ++goldCount;
                }
            }else if (data.Gem > 0)
            {
                m_GeneralGemBoxUIGrid.AttachChild(trans, true);
                trans.localPosition = new Vector3(155 * (totalCount - gemCount), 22, 0);

                ++gemCount;
                if (gemCount == 1 && rightGiftShow)
                {
                    ++gemCount;
                }
            }
            trans.localScale = Vector3.one;
            trans.localRotation = Quaternion.identity;
            // The callback calls Init, so the whole panel rebuilds after this tile's action.
            trans.GetComponent<ShopBuyItem>().InitData(data, false, () => { Init(); });
           
        }
        if (rightGiftShow)
        {
            Transform trans = PoolManager.Instance.BorrowResource(PoolManager.BuyGiftBoxFilePath).transform;
            m_GeneralGoldBoxUIGrid.AttachChild(trans, true);
            // Slot 3 at x = 465 is the slot the loop left free.
            trans.localPosition = new Vector3(155 * 3, 22, 0);
            trans.localScale = Vector3.one;
            trans.localRotation = Quaternion.identity;
            // The gold grid's gift tile gets no callback; only the gem grid's copy triggers Init
            // again.
            trans.GetComponent<ShopGiftItem>().InitData(giftdata, null);
            Transform trans2 = PoolManager.Instance.BorrowResource(PoolManager.BuyGiftBoxFilePath).transform;
            m_GeneralGemBoxUIGrid.AttachChild(trans2, true);
            trans2.localPosition = new Vector3(155 * 3, 22, 0);
            trans2.localScale = Vector3.one;
            trans2.localRotation = Quaternion.identity;
            trans2.GetComponent<ShopGiftItem>().InitData(giftdata, () => 
                {
                    Init(); 
                });
        }
    }

    public void Show360(bool show360)
    {
        Showing360 = show360;
        TweenPosition tween = GetComponent<TweenPosition>();
        // Rewinds the tween before enabling it, so each toggle plays from its start.
        tween.ResetToBeginning();
        tween.enabled = true;
        Vector3 localPos = transform.localPosition;
        // Only x changes, so y and z keep their current values.
        localPos.x = -1000f;
        if (show360)
        {
            tween.from = Vector3.zero;
            tween.to = localPos;
        }
        else
        {
            tween.from = localPos;
            tween.to = Vector3.zero;
        }
        tween.duration = 0.4f;
        tween.delay = 0;
        // Clears any finish handlers left from earlier plays.
        tween.onFinished.Clear();
    }

    public void OnbuttonClick()
    {
        Show360(!Showing360);
    }


    void OnDisable()
    {
        // Pairs with OnEnable, so a disabled panel ignores group clicks and the handler is never
        // added twice.
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    void OnEnable()
    {
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    public void UpdateDepth(int depth)
    {
        // Both grid parents get the same depth and sortingOrder.
        m_GeneralGoldBoxUIGrid.parent.GetComponent<UIPanel>().depth = depth;
        m_GeneralGoldBoxUIGrid.parent.GetComponent<UIPanel>().sortingOrder = depth;
        m_GeneralGemBoxUIGrid.parent.GetComponent<UIPanel>().depth = depth;
        m_GeneralGemBoxUIGrid.parent.GetComponent<UIPanel>().sortingOrder = depth;
    }
    public void OnButtonClick(int Group, int which)
    {
        // Only group 5 is handled: which 0 shows the gold grid, which 1 shows the gem grid, and
        // other values change nothing.
        if (Group != 5) return;
        switch (which)
        { 
            case 0:
                m_GeneralGoldBoxUIGrid.parent.gameObject.SetActive(true);
                m_GeneralGemBoxUIGrid.parent.gameObject.SetActive(false);
                break;
            case 1:
                m_GeneralGoldBoxUIGrid.parent.gameObject.SetActive(false);
                m_GeneralGemBoxUIGrid.parent.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
