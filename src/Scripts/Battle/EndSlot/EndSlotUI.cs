/*
 * Drives one face-down prize card. TweenFlop turns the card edge-on, swaps its content at the
 * midpoint and turns it back. OnClick buys a prize from the BattleStatsPanelEndSlot singleton and
 * reveals it. isUse marks a card already bought from until the "DeletChild" flip in ShowOver
 * clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class EndSlotUI : MonoBehaviour
{
    public bool isUse;
    public bool ScaleIng;

    void Start()
    {
        isUse = false;
    }

    private SlotData _slotData;

    void InitUI()
    {
        if (_slotData == null)
        {
            return;
        }
        EndItem item = new EndItem(_slotData);
        item.InitUI(BattleStatsPanelEndSlot.m_pIns.item_Transform, transform, 0);
    }
    float scaleTemp;
    float speed = 800f;

    /// <summary>
    /// Rotates Y from 0 to 90 degrees at speed (800 degrees per second, about 0.11 s per half),
    /// runs the named step while the card is edge-on, then rotates back to 0. slotData is stored
    /// for InitUI; a flip called without it, such as "DeletChild", leaves InitUI doing nothing.
    /// </summary>
    public IEnumerator TweenFlop(string mothodName, SlotData slotData = null)
    {
        _slotData = slotData;
        float scaleTemp = 0;
        while (scaleTemp < 90f)
        {
            transform.localEulerAngles = new Vector3(0, scaleTemp, 0);
            scaleTemp += RealTime.deltaTime * speed;
            yield return new WaitForFixedUpdate();
        }
        if (mothodName.Equals("InitUI"))
        {
            InitUI();
        }
        else if (mothodName.Equals("DeletChild"))
        {
            DeletChild();
        }

        scaleTemp = 90;
        while (scaleTemp > 0)
        {
            transform.localEulerAngles = new Vector3(0, scaleTemp, 0);
            scaleTemp -= RealTime.deltaTime * speed;
            yield return new WaitForFixedUpdate();
        }
        transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    void DeletChild()
    {
        transform.DestroyAllChild();
        isUse = false;
    }

    /// <summary>
    /// Ignores clicks on a used card and while the panel's 0.2 s cooldown runs. A card name
    /// starting with "General" picks the gold group, and any other name picks the gem group.
    /// </summary>
    void OnClick()
    {
        if (isUse)
        {
            return;
        }
        if (BattleStatsPanelEndSlot.m_pIns.ClickCooldown <= 0)
        {
            BattleStatsPanelEndSlot.m_pIns.ClickCooldown = 0.2f;
        }
        else
        {
            return;
        }

        string slotName = gameObject.name;
        SlotData data = BattleStatsPanelEndSlot.m_pIns.GetOneData(slotName.StartsWith("General"));
        if (data == null)
        {
            return;
        }
        StartCoroutine(TweenFlop("InitUI", data));
        // Marked used before the flip ends, so further clicks on this card are ignored.
        isUse = true;
        BattleStatsPanelEndSlot.m_pIns.SlotResult(new EndItem(data));

        AudioManager.PlaySound(AudioManager.EndSlotFilePath, 0.1f);
        Transform t = PoolManager.Instance.BorrowResource(PoolManager.GETAnimFilePath).transform;
        transform.AttachChild(t, true);
    }
}
