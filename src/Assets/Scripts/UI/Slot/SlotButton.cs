/*
 * Acts as the button for one Slot reel. The Free or Cash face is shown depending on whether that
 * reel's SlotTime is 0, which means a free spin is available. The icon sprite swaps on press and
 * release. OnClick either charges the reel's price or stamps the free-spin time, then presses the
 * button and starts the reel.
 */
using UnityEngine;

public class SlotButton : MonoBehaviour
{
    public int flag;
    public GameObject Free;
    public GameObject Cash;

    public UI2DSprite icon;
    public Sprite select;
    public Sprite unSelect;

    public void RefreshButton(bool free)
    {
        if (free)
        {
            Free.SetActive(true);
            Cash.SetActive(false);
        }
        else
        {
            Free.SetActive(false);
            Cash.SetActive(true);
        }
    }

    public void InitButton()
    {
        icon.sprite2D = unSelect;
        // _slot must be assigned before InitButton or ButtonUp run, because both read its SlotID.
        RefreshButton(GameRunningData.Instance.SlotTime[_slot.SlotID] == 0);
    }

    public void ButtonUp()
    {
        icon.sprite2D = unSelect;
        AudioManager.PlaySound(AudioManager.BossDropGoldFilePath, 0.1f);

        SlotUIControler.m_pIns.StopSlotSound();
        RefreshButton(GameRunningData.Instance.SlotTime[_slot.SlotID] == 0);
    }

    public void ButtonDown()
    {
        icon.sprite2D = select;

        SlotUIControler.m_pIns.PlaySlotSound();
    }

    public Slot _slot;
    void OnClick()
    {
        if (GuideUIControler.m_pIns.ZoneID == (int)ZoneEnum.U_Z_10_BUTIE && GuideUIControler.m_pIns.currGuide != null)
        {
            GuideUIControler.m_pIns.ShowGuideOver();
        }
        // Clicks are ignored while the reel is spinning.
        if (_slot.scrollFlag)
        {
            return;
        }

        bool startScroll = false;
        // A nonzero SlotTime means the free spin is used, so a price is charged: reel 0 costs 1000
        // gold, reel 1 costs 10 gems and reel 2 costs 20 gems. Any other SlotID never starts.
        if (GameRunningData.Instance.SlotTime[_slot.SlotID] != 0)
        {
            switch(_slot.SlotID)
            {
                case 0: startScroll = SlotUIControler.m_pIns.SubGoldAndGem(1000, 0); break;
                case 1: startScroll = SlotUIControler.m_pIns.SubGoldAndGem(0, 10); break;
                case 2: startScroll = SlotUIControler.m_pIns.SubGoldAndGem(0, 20); break;
            }
            if (startScroll)
            {
                CollectInfoManager.SlotComplete("SlotComplete", _slot.SlotID.ToString());
            }
        }
        else{
            // The free spin stores the current server time in seconds. SlotUIControler.Update
            // counts the cooldown from this stamp.
            GameRunningData.Instance.SlotTime[_slot.SlotID]
                = (int)(DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000);

            startScroll = true;
            CollectInfoManager.SlotComplete("FreeSlotComplete", _slot.SlotID.ToString());
        }

        if (!startScroll)
        {
            return;
        }

        // ButtonDown runs before StartScroll, while scrollFlag is still false, so PlaySlotSound's
        // check passes and the slot music starts.
        ButtonDown();
        _slot.StartScroll();
    }
}
