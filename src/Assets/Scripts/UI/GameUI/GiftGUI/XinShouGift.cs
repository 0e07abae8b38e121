/*
 * Shows a repeating 3 minute countdown for a free gift. Once per real second it computes the time
 * left from the start second saved under "XinShou". When that reaches zero it saves the current
 * server second as the new start. For example, start 1000 and now 1100 gives 1000 + 180 - 1100 =
 * 80 seconds shown.
 */
using UnityEngine;
using System;

public class XinShouGift : Gift
{
    public UILabel FreeTimeLeft;
    public static int freeTime = 3 * 60;
    float timeTemp;
    int XinShou;
    void OnEnable()
    {

        // timeTemp starting at 0 makes the first Update refresh the label immediately; after that
        // it refreshes once per second of RealTime.
        timeTemp = 0f;

        XinShou = GameRunningData.LoadData("XinShou", 0);

    }

    void Update()
    {
        timeTemp -= RealTime.deltaTime;
        if (timeTemp < 0f)
        {
            timeTemp = 1f;
            DateTime t = ServerTime.Instance.GetTime();
            int currtime = (int)(t.currenttimemillis() / 1000);
            int currLeft = XinShou + freeTime - currtime;
            if (currLeft <= 0)
            {
                // The countdown restarts here: zero is shown now, and the next tick shows 180
                // minus the time elapsed since.
                GameRunningData.SaveData("XinShou", currtime);
                XinShou = currtime;
                currLeft = 0;
            }
            FreeTimeLeft.text = Util.ToTimeMinutes(currLeft);
        }
    }
}
