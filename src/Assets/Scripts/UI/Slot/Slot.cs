/*
 * Drives one reel of a slot machine. Start collects the SlotData rows whose Id equals SlotID, and
 * InitUI normalises their weights and lays out the rows. StartScroll picks a weighted random
 * result and sets a target y. Update then moves the root down each frame, slowing near the end,
 * until it reaches the target. StopScroll hands the result to SlotUIControler and resets the
 * button. scrollFlag is read by SlotButton and SlotUIControler to block input while spinning.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot : MonoBehaviour
{
    public List<Item> m_SlotData;
    public int item_Space;
    public int scrollSpeedScale = 15;
    public Transform item_Transform;
    public Transform Slot_Root;
	public bool scrollFlag;

	private float scrollDistance;
	private float scrollDistanceTemp;
	private int Result;



    public SlotButton _slotButton;
    public GameObject Front;
    public GameObject Laohuji_Animation;

    public int SlotID;
	
    void Start()
    {
        m_SlotData = new List<Item>();

        List<SlotData> slotDatas = new List<SlotData>();
        foreach (SlotData d in DataManager.SlotDatas.Objects)
        {
            if (d.Id == SlotID)
            {
                slotDatas.Add(d);
            }
        }

        foreach (SlotData d in slotDatas)
        {
            m_SlotData.Add(new Item(d));
        }

        InitUI();
	}

    private void InitUI()
    {
        scrollFlag = false;
        if (Slot_Root == null)
        {
            Slot_Root = transform;
        }
        else
        {
            Slot_Root.DestroyAllChild();
        }

        float sum = 0f;
        foreach (Item d in m_SlotData)
        {
            // On reel 2, the weapon with ExtraData 7 gets zero weight until the saved "akslot"
            // spin counter reaches 30. StopScroll raises that counter after each spin of reel 2.
            if (SlotID == 2 &&
                d.Type.Equals(Item_Type.Weapon) &&
                d.ExtraData == 7 &&
                GameRunningData.LoadData("akslot",0) < 30
                ){
                d.Probability = 0;
            }
            sum += d.Probability;
        }

        // If every weight is zero, no rows are built and the weights stay unnormalised.
        if (sum == 0f)
        {
            Debug.LogError("Probability Sum is 0!");
            return;
        }

        // The layout is a copy of the last item at -space, every item at space*i, then a copy of
        // the first item at space*count. Example: 4 items with space 100 give rows at -100, 0,
        // 100, 200, 300 and 400, so the wrap point shows matching neighbours.
        Item last = m_SlotData[m_SlotData.Count - 1];
        last.InitUI(item_Transform, Slot_Root, item_Space * -1);

        for (int i = 0; i < m_SlotData.Count; i++)
        {
            Item temp = m_SlotData[i];

            // Example: weights 1, 1 and 2 become 0.25, 0.25 and 0.5. The cumulative search in
            // StartScroll relies on these summing to 1.
            temp.Probability = temp.Probability / sum;
            temp.InitUI(item_Transform, Slot_Root, item_Space * i);

        }
        Item first = m_SlotData[0];
        first.InitUI(item_Transform, Slot_Root, item_Space * m_SlotData.Count);
    }

    void OnEnable()
    {
		scrollFlag = false;
        
        Front.SetActive(true);//防止上次关闭滑动时未重置
        _slotButton.InitButton();
        Laohuji_Animation.SetActive(false);
        _slotButton.RefreshButton(GameRunningData.Instance.SlotTime[SlotID] == 0);
    }

	void Update()
	{
		if (scrollFlag)
		{
            // scrollDistanceTemp falls toward the negative target scrollDistance. Within five item
            // spaces of it, the step drops to a third of full speed.
            if (scrollDistanceTemp - scrollDistance < item_Space * 5)
            {
                scrollDistanceTemp -= (item_Space * scrollSpeedScale * Time.deltaTime) / 3f;
            }
            else
            {
                scrollDistanceTemp -= item_Space * scrollSpeedScale * Time.deltaTime;
            }
			
			// The position is clamped so it never overshoots, and the spin ends on the exact
			// target.
			if (scrollDistanceTemp < scrollDistance )
			{

				
				scrollDistanceTemp = scrollDistance;
				StopScroll();
			}

			SlotUIGridPos(Slot_Root, scrollDistanceTemp);
		}
	}

    private void SlotUIGridPos(Transform transform, float Increment)
    {
        Vector3 v = transform.localPosition;
        // C# % keeps the sign of the dividend, so y stays between -count*space and 0. Example: 4
        // items, space 100 and -450 give -50.
        v.y = Increment % (m_SlotData.Count * item_Space);
        transform.localPosition = v;
    }

    public void StartScroll()
    {
        if (scrollFlag)
		{
			return;
		}
        
        // Random.value lies in [0,1], and the loop takes the first item whose running weight total
        // exceeds it. Example: weights 0.25, 0.25 and 0.5 with r 0.6 give totals 0.25, 0.5 and
        // 1.0, so Result is 2. If no total exceeds r, Result stays 0.
        float r = Random.value;


        float r2 = 0; //当前栏位中的概率区间数



        scrollDistance = 0;
        scrollDistanceTemp = 0;
        Result = 0;


        int count = m_SlotData.Count;

        for (int i = 0; i < count; i++)
        {
            Item temp = m_SlotData[i];
            r2 += temp.Probability;
            if (r < r2)
            {
                Result = i;
                break;
            }
        }

        // The spin starts from the root's current y, so it continues from where the last spin
        // stopped.
        scrollDistanceTemp = Slot_Root.localPosition.y;
        // 1*count binds first, so the target is -(Result+count)*space: one full turn plus Result
        // rows. Example: Result 2, count 4 and space 100 give -600, which wraps to -200 and puts
        // row 2 at the origin.
        scrollDistance = -(Result + 1 * count) * item_Space;
        scrollFlag = true;

        Front.SetActive(false);//禁止UI
        Laohuji_Animation.SetActive(false);
    }

    public void StopScroll()
    {
        if (SlotID == 2)
        {
            GameRunningData.SaveData("akslot", GameRunningData.LoadData("akslot", 0) + 1);
        }
        scrollFlag = false;

        //ButtonUp包含ui的changecolor,会计算waiting的时间，所以等StopScroll再调用
        _slotButton.ButtonUp();
        // The result item is granted through SlotUIControler only once the reel has stopped.
        SlotUIControler.m_pIns.SlotResult(m_SlotData[Result]);

        if (GameRunningData.Instance.SlotTime[SlotID] == 1)
        {
            _slotButton.RefreshButton(false);
        }
        
        Laohuji_Animation.SetActive(true);
    }
}
