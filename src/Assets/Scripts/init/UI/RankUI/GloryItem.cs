/*
 * Shows one rank reward row: text, price, claim state and colored icon. OnReceive records the
 * claim and pays out gold, or else gems.
 */
using UnityEngine;

public class GloryItem : MonoBehaviour
{


    public GloryData _achievementData;

    public Transform _Right;
    public PriceIcon _Price;
    public UILabel _Explain;
    public UILabel _Title;
    public RewardPanel _type;
    public Transform _Icon;
    public Transform _IconBg;

    public void InitData(GloryData _achData, RewardPanel type)
    {
        _type = type;
        _achievementData = _achData;
        RefreshUI();
    }

    private void RefreshUI()
    {
        int target = _achievementData.Target;
        // Target is substituted only when the explanation contains a {0} placeholder. Other text
        // is shown as written.
        if(_achievementData.Explain.Contains("{0}"))
            _Explain.text = string.Format(_achievementData.Explain, target);
        else
        {
            _Explain.text = _achievementData.Explain;
        }
        _Title.text = _achievementData.Name;
        _Price.UpdatePrice(new PriceItem(_achievementData.RewardGold, _achievementData.RewardGems, 0));

        // RewardCanGet returns -1 for locked, 0 for already taken and 1 for claimable. Any other
        // value leaves the right-hand state unchanged.
        int icon = RankControler.RewardCanGet(_achievementData);
        switch (icon)
        {
            case -1:
                _Right.SetChildActive("Lock");
                break;
            case 0:
                _Right.SetChildActive("Get");
                break;
            case 1:
                _Right.SetChildActive("Receive");
                break;
        }
        // IconColor packs two digits: the tens digit picks the icon child and the ones digit picks
        // the background. For example, 23 gives icon "2" and background "3".
        _Icon.SetChildActive((_achievementData.IconColor / 10).ToString());
        _IconBg.SetChildActive((_achievementData.IconColor % 10).ToString());
    }

    #region 领取
    public void OnReceive()
    {
        // The ID is added to ReceivedAchievement before the payout.
        GameRunningData.Instance.ReceivedAchievement.Add(_achievementData.Id);
        CollectInfoManager.RankAchievementSuccess(_achievementData.Id.ToString());
        // Only one currency is paid. Gems are granted only when RewardGold is zero or below.
        if (_achievementData.RewardGold > 0)
        {
            AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
            Util.GetItem(Item_Type.Gold, 0, _achievementData.RewardGold, true);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
            Util.GetItem(Item_Type.Gem, 0, _achievementData.RewardGems, true);
        }
        // Switches the row to its taken state and asks the reward screen to refresh its currency
        // display.
        _Right.SetChildActive("Get");
        RewardUIControler.m_pIns.RefreshGoldAndGem();
    }
    #endregion
}
