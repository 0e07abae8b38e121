/*
 * Randomised background layer. Start replaces the base Start, so queued static data is not
 * spawned. It collects the StreetData rows for this level's street and this TYPE into a list of
 * prefab paths. Spacing, Y range and speeds come from the last matching row. It spawns
 * initGenerates objects starting at initX. Each Update runs the base parallax, then advances a
 * spawn frontier toward camera x + 4 and adds one object when the frontier nears the last spawn.
 * In Boss levels, foreground prefabs switch to their _Boss variants once spawning nears the boss
 * zone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 静态物随机生成器
/// </summary>
public class StaticObjectRandomGenerator : StaticObjectGenerator
{
	
	public List<string> prefabs;		//设定的物体
	public float maxSpacing;	
	public float initX;
	public int initGenerates;
	public float minY;
	public float maxY;
	private float _lastX;
    private float _heroMaxX;

    bool isBossScene;

	protected override void Start ()
	{
        var datas = new List<StreetData>();
        foreach (StreetData data in DataManager.StreetDatas.Objects)
        {
            if (data.StreetId == BattleScene.Instance.levelData.StreetId && data.Type == TYPE)
            {
                datas.Add(data);
            }
        }
        prefabs = new List<string>();
        foreach (StreetData data in datas)
        {
            prefabs.Add(data.Prefab);
            minSpacing = data.MinSpacing;
            maxSpacing = data.MaxSpacing;
            initX = data.InitX;
            initGenerates = data.InitGenerates;
            minY = data.MinY;
            maxY = data.MaxY;
            moveSpeed = data.MoveSpeed;
            moveSpeedY = data.MoveSpeedY;
        }
        

		_lastX = initX;
		
		for (int i = 0; i < initGenerates; i++)
		{
			GenerateOne();
		}
	}

    //在Boss战的时候，改变从StreetData读取到的Prefab。
    void ChangeToBossScene()
    {

        // Only paths containing "Foreground" are swapped. isBossScene is set only if at least one
        // was found, so without one the check repeats on later spawns.
        List<string> bossPrefab = new List<string>();

        foreach (string str in prefabs)
        { 
            //前景的Prefab替换为添加了“_Boss”的版本
            if (str.Contains("Foreground"))
            {
                bossPrefab.Add(str);
            }
        }

        foreach (string str in bossPrefab)
        {
            prefabs.Remove(str);
            prefabs.Add(str + "_Boss");
            isBossScene = true;
        }

    }

	public void GenerateOne()
	{
		// Needs at least one matching StreetData row for this level and TYPE; the int Range
		// excludes the upper bound.
		string prefab = prefabs[Random.Range(0, prefabs.Count)];
		GameObject obj = PoolManager.Instance.BorrowResource(prefab);
		obj.transform.parent = this.transform;
        // Example: _lastX 10 with spacing 3..5 places the object at x between 13 and 15, with z
        // -0.01 × x.
        float posX = _lastX + Random.Range(minSpacing, maxSpacing);         //计算位置偏移
        obj.transform.localPosition = new Vector3(posX, Random.Range(minY, maxY), posX * -0.01f);
		_lastX = posX;
        
	}

	protected override void Update ()
	{	
        base.Update();

        if ((Camera.main.transform.position.x + 4) > _heroMaxX)
        {

            // The frontier moves at most minSpacing per frame. With minSpacing 3 and camera x + 4
            // jumping from 0 to 14, it goes 3, 6, 9, 12, then 14. This allows at most one spawn
            // per frame.
            if (Camera.main.transform.position.x + 4 - _heroMaxX > minSpacing)
                _heroMaxX += minSpacing;
            else
                _heroMaxX = Camera.main.transform.position.x + 4;

            //检测一个minSpacing的小段时间，如果currX为最大，产生一个生成点
            if (_heroMaxX > _lastX + Camera.main.transform.position.x * moveSpeed - minSpacing)
            {
                //在产生新的静态产物时，判断当前是否接近Boss战区域
                if (BattleScene.Instance.levelData.QuestObjectiveType.Equals("Boss"))
                {
                    //获得Boss战关卡的数量
                    int[] array = Util.GetIntArrayFromString(BattleScene.Instance.levelData.CameraRangeX, ',');

                    //如果生成位置达到Boss战区域的起点，切换为Boss战背景
                    if (array.Length >= 2 && _lastX + maxSpacing >= array[array.Length - 2] && !isBossScene)
                        ChangeToBossScene();

                }

                GenerateOne();
            }
        }
	}
}
