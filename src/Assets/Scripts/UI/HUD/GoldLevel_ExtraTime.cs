/*
 * Counts down a ten-second extra-reward window. StartTimeCount records the starting play time and
 * shows the panel. Each Update then shows the seconds left and drains the given LifeBar until the
 * window ends and extraReward_TimeOut latches true.
 */
using UnityEngine;

public class GoldLevel_ExtraTime : MonoBehaviour
{
    public UILabel Number;
    private float goldLevel_finalTime = 10;
    private float goldLevel_finalTimeTemp = 0;
    private float goldLevel_LastPlayTime = 0;
    public bool extraReward_TimeOut = false;

    private LifeBar bossBlood;

    void Start()
    {
        Number.text = "10";
        gameObject.SetActive(false);
        extraReward_TimeOut = false;
    }

    void Update()
    {
        if (extraReward_TimeOut)
        {
            return;
        }
        // The flag is set one frame after elapsed time reaches the limit, so the label shows 0 for
        // that frame first.
        if (goldLevel_finalTimeTemp >= goldLevel_finalTime)
        {            
            extraReward_TimeOut = true;
        }
        else
        {
            // Example: 3.456 s elapsed leaves 6.544, shown as 6.54, and the bar is set to 0.654.
            goldLevel_finalTimeTemp = BattleScene.Instance.PlayTime - goldLevel_LastPlayTime;

            float timeLeft = Mathf.Clamp(goldLevel_finalTime - goldLevel_finalTimeTemp, 0, goldLevel_finalTime);
            decimal roundedTime = decimal.Round((decimal)timeLeft, 2);
            Number.text = roundedTime.ToString();
            bossBlood.UpdateLifeBar((float)roundedTime / goldLevel_finalTime);
        }
    }

    public void StartTimeCount(LifeBar _bossBlood)
    {
        AudioManager.Instance.PlayMusic(AudioManager.ExtraRewardFilePath,0);   
        bossBlood = _bossBlood;
        bossBlood.UpdateLifeBar(1);
        goldLevel_LastPlayTime = BattleScene.Instance.PlayTime;
        BattleUIController.Instance.questInfo.gameObject.SetActive(false);

        gameObject.SetActive(true);
    }
}
