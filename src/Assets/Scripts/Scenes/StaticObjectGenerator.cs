/*
 * Background layer that places fixed street objects and scrolls them for parallax. InitStreetData
 * queues entries, and StaticGenrate, called from Start, borrows one pooled prefab per queued
 * entry, so entries must be queued before Start. Each Update sets the layer's x to camera x ×
 * moveSpeed and its y to −camera y × moveSpeedY. When moveSelf is set, x instead drifts by
 * moveSpeed per frame and jumps back each time the drift reaches minSpacing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 静态物生成器 
/// 主要用于产生楼盘
/// </summary>
public class StaticObjectGenerator : MonoBehaviour
{
    public float minSpacing;
    public float moveSpeed;
    public float moveSpeedY;
    public int TYPE;               //判断 产生的静态物 是属于 近景 远景 地面 
    public bool moveSelf;
    private List<StaticStreetData> staticStreetDatas = new List<StaticStreetData>();
    private float deltaOnceMove;     //静态物为动态物移动时，累积移动X距离,假如超出小，重置
    private List<GameObject> streetObjs = new List<GameObject>();

    protected virtual void Start()
    {
     
        StaticGenrate();
    }
    /// <summary>
    /// 初始化静态物生成数据
    /// </summary>
    /// <param name="streetId"></param>
    public void InitStreetData(StaticStreetData _staticData)
    {
        staticStreetDatas.Add(_staticData);
    }

    /// <summary>
    /// 产生静物
    /// </summary>
    public void  StaticGenrate()
    {
        foreach (StaticStreetData data in staticStreetDatas)
        {          
            StreetData streetObjData = DataManager.StreetDatas.GetObject(data.StreetObjId);
            GameObject obj = PoolManager.Instance.BorrowResource(streetObjData.Prefab);
            obj.transform.parent = this.transform;
            // z is -0.01 × x, so SpawnX 10 gives z -0.1 and objects further right sit nearer the
            // camera.
            obj.transform.localPosition = new Vector3(data.SpawnX, data.SpawnY, data.SpawnX * -0.01f);
            // Overwritten for every entry, so the last entry's MoveSelf and MinSpacing decide the
            // layer's behaviour.
            moveSelf = streetObjData.MoveSelf;
            this.minSpacing = streetObjData.MinSpacing;
            if (moveSelf)
            {
                streetObjs.Add(obj);
            }
            
        }
    }

    protected virtual void Update()
    {
        float movedX = Camera.main.transform.position.x * moveSpeed;
        if (moveSelf)
        {
              // The shift is per frame, not per second. Example: moveSpeed -0.05 and minSpacing 2
              // make the drift reach 2 after about 40 frames. Subtracting it then returns x to
              // where it started, which gives a loop.
              movedX = this.transform.localPosition.x + moveSpeed;
              deltaOnceMove += moveSpeed;
              if (Mathf.Abs(deltaOnceMove) >= minSpacing)
              {
                  movedX -= deltaOnceMove;
                  deltaOnceMove = 0;
              }
        }
       
        this.transform.localPosition = new Vector3(movedX, -Camera.main.transform.position.y * moveSpeedY, 0f);
    }
}
