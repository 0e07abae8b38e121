/*
 * Keeps three static countdowns for gift offers, each with a fixed length in seconds: 600, 3540
 * and 600. Before server time is synced, each getter returns the last computed value. After sync,
 * the first call records the current server second as the start time, and each later call returns
 * start + length - now, clamped to between 0 and the length. The Reset methods restart a countdown
 * from the current server time. All values are static, so they are shared by every caller while
 * the process runs.
 */
using UnityEngine;
public class GiftTimeCount : MonoBehaviour 
{
    /// <summary>
    /// Start time in whole server seconds; 0 means not recorded yet, and the next getter call after
    /// sync fills it in.
    /// </summary>
    private static int beginnerFirstTime;
    /// <summary>
    /// Countdown length in seconds; the matching TimeLeft field caches the last result for use
    /// before sync.
    /// </summary>
    private static int beginnerTime = 10*60;
    private static int beginnerTimeLeft = 10 * 60;
    private static int weekendFirstTime;
    private static int weekendTime = 60*59;
    private static int weekendTimeLeft = 60 * 59;
    private static int battleGiftFirstTime;
    private static int battleGiftTime = 10 * 60;
    private static int battleGiftTimeLeft = 10 * 60;
    public static int GetBeginnerTime()
    {
        if (!ServerTime.Instance.syncTimeFlag)
            return beginnerTimeLeft;
        if (beginnerFirstTime == 0)
        {            
            beginnerFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis()/1000);            
        }
        // Example: start 1000, length 600, now 1150 gives 1000 + 600 - 1150 = 450 seconds left; at
        // now 1700 the result -100 is clamped to 0.
        int currtime = (int)(ServerTime.Instance.GetTime().currenttimemillis()/1000);
        beginnerTimeLeft = beginnerFirstTime + beginnerTime - currtime;
        beginnerTimeLeft = Mathf.Clamp(beginnerTimeLeft,0,beginnerTime);
        return beginnerTimeLeft;
    }

    public static int GetWeekendTime()
    {
        if (!ServerTime.Instance.syncTimeFlag)
            return weekendTimeLeft;
        if (weekendFirstTime == 0)
        {
            weekendFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        }
        int currtime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        weekendTimeLeft = weekendFirstTime + weekendTime - currtime;
        weekendTimeLeft = Mathf.Clamp(weekendTimeLeft, 0, weekendTime);
        return weekendTimeLeft;
    }
    public static int GetBattleGiftTime()
    {
        if (!ServerTime.Instance.syncTimeFlag)
            return battleGiftTimeLeft;
        if (battleGiftFirstTime == 0)
        {
            battleGiftFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        }
        int currtime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        battleGiftTimeLeft = battleGiftFirstTime + battleGiftTime - currtime;
        battleGiftTimeLeft = Mathf.Clamp(battleGiftTimeLeft, 0, battleGiftTime);
        return battleGiftTimeLeft;
    }
    /// <summary>
    /// Sets the cached value back to the full length and starts counting from the current server
    /// time, even if time is not yet synced.
    /// </summary>
    public static void ResetBeginnerTime()
    {
        beginnerTimeLeft = beginnerTime;
        beginnerFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
    }
    public static void ResetWeekendTime()
    {
        weekendTimeLeft = weekendTime;
        weekendFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
    }
    public static void ResetBattleGiftTime()
    {
        battleGiftTimeLeft = battleGiftTime;
        battleGiftFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
    }
}
