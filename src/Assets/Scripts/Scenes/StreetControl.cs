/*
 * Builds the background layers for the current level's street on Awake, after clearing existing
 * children. If any StreetData rows match the street id, it creates one child per distinct Type
 * named "street" + Type with a StaticObjectRandomGenerator, which reads its own data in Start.
 * Otherwise it goes through the matching StaticStreetData rows. The first row for each referenced
 * StreetData Type creates a StaticObjectGenerator child with that row's speeds and TYPE, and later
 * rows reuse it by name. Every row is queued with InitStreetData, all within Awake, before the
 * generators' Start spawns them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 大楼生成。（楼层以动态控制）
/// </summary>
public class StreetControl : MonoBehaviour
{
    void Awake()
    {
        //重置物体
        transform.DestroyAllChild();
        LevelData levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        List<StreetData> datas = new List<StreetData>();
        List<StaticStreetData> staticDatas = new List<StaticStreetData>();
        //获得当前世界地图数据
        foreach (StreetData data in DataManager.StreetDatas.Objects)
        {
            if (data.StreetId == levelData.StreetId)
            {
                datas.Add(data);
            }
        }

        //如果StreetData有数据，则产生随机楼码
        if (datas.Count > 0)
        {
            List<int> types = new List<int>();
            types.Clear();
            foreach (StreetData data in datas)
            {
                if (!types.Contains(data.Type))
                {
                    types.Add(data.Type);
                    GameObject streets = new GameObject();
                    streets.name = "street" + data.Type;
                    streets.transform.parent = this.transform;
                    StaticObjectRandomGenerator street = streets.AddComponent<StaticObjectRandomGenerator>();
                    //初始化 产生的静态物 属于 近景 远景 地面
                    street.TYPE = data.Type;
                }

            }
        }
        //否则直接读取StaticStreetData并生产楼码
        else
        {
            //获得当前世界地图的静态数据
            foreach (StaticStreetData data in DataManager.StaticStreetData.Objects)
            {
                if (data.StreetId == levelData.StreetId)
                {
                    staticDatas.Add(data);
                }
            }
            
            List<int> types = new List<int>();
            types.Clear();
            foreach (StaticStreetData data in staticDatas)
            {
                // The Type comes from the StreetData that the static row references, so rows for
                // different objects of the same type share one generator.
                StreetData streetObjData = DataManager.StreetDatas.GetObject(data.StreetObjId);

                //实例化生成StaticObjectGenerator实例
                StaticObjectGenerator generator = null;
                if (!types.Contains(streetObjData.Type))
                {
                    types.Add(streetObjData.Type);
                    //产生一个Gameobject
                    generator = new GameObject()
                    {
                        name = "street" + streetObjData.Type,
                        transform = { parent = this.transform }
                    }.AddComponent<StaticObjectGenerator>();
                    //初始化StaticObjectGenerator

                    generator.moveSpeed = streetObjData.MoveSpeed;           //确定产生物是否需要横向运动
                    generator.moveSpeedY = streetObjData.MoveSpeedY;       //确定产生物是否需要纵向运动
                    generator.TYPE = streetObjData.Type;                       //判断 产生的静态物 是属于 近景 远景 地面

                }
                else
                {
                    // Found by the same "street" + Type name given at creation; the types list
                    // guarantees it already exists.
                    generator = this.transform.FindChild("street" + streetObjData.Type).GetComponent<StaticObjectGenerator>();
                }


                //如果安装了StreetGenerator,则初始化改变StreetGenerator
                generator.InitStreetData(data);
            }

        }

	}
}
