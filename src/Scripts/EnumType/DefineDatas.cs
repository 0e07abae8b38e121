using UnityEngine;

//nest hud msg
public enum MSG_HUD
{
    /// <summary>
    /// Values count up from 0 in declaration order, so inserting a member renumbers every later
    /// one.
    /// </summary>
    OPEN_HUD,
    CLOSE_HUD,
    HAND_OPEN_HUD_OVER,
    HAND_CLOSE_HUD_OVER,
    HUD_CHANGE_NEST_TITLE,
    NEST_PANEL_OPEN_CALL_BACK,
    NEST_PANEL_CLOSE,
    LOAD_LEVEL_SCENE_FINISH,
    UPDATE_LIFE_BAR,
    HIDE_LIFE_BAR,
    REFRESH_TJ_SIZE,
    REFRESH_DAOJU,
    REFRESH_GOLD_AND_GEM
}
//nest hud msg 结束

//MEDEL 面板打开状态
public enum MedalPanel
{
    // 成就奖励在上
    ACHIEVEMENT,
    // 每日奖励在上
    DAILY
}

// 龙语者功能枚举值
public enum QYSpecificFunction
{
    /// <summary>
    /// Each value is a distinct power of two, so functions combine into one bitmask, e.g.
    /// Weekend|Slot = 10.
    /// </summary>
    Declaration=1,      //宣言
    Weekend=2,          //周末
    Push=4,             //压  
    Slot=8,             //老虎机
    TEL=16,             //传送
    Pirate=32,          //海盗          
    SPE_6=64,
    SPE_7=128,
    SPE_8=256,
    SPE_9=512,
    SPE_10=1024,    
}

// 奖励面板种类
public enum RewardPanel
{
    //荣耀
    GLORY = 0,
    //日常
    DAILY = 1,
};

//道具类型
public enum Item_Type
{
    // 金币
    Gold = 0,
    // 钻石
    Gem,
    // 角色碎片
    CharacterFragment,
    // 枪械图纸
    WeaponFragment,
    // 急救包
    Medical,
    // 闪光瓶
    Grenade,
    // 角色
    Character,
    // 枪械
    Weapon,
    // 时装
    TJL,
    // 机甲
    Mech,
    // 机甲碎片
    MechFragment,
    // 格斗
    Fighting,
};

/// <summary>
/// Numbering starts at 1, so a default-initialised field holds 0, which matches no mode.
/// </summary>
public enum ZombieAttackMode
{
    /// <summary>
    /// 静态模式1,丧尸固定在原地攻击
    /// </summary>
    Static = 1,
    /// <summary>
    /// 自由模式2,丧尸会进行垂直速度下降，水平速度加速，丧尸会离开出生地进行攻击
    /// </summary>
    Free = 2,
    /// <summary>
    ///被动模式3, 丧尸飞出去后，不会攻击，只展示效果
    /// </summary>
    Passive = 3,
    /// <summary>
    ///主动攻击模式4, 会依次攻击，超过最大攻击次数后，进入自由
    /// </summary>
    Attacking = 4,
    /// <summary>
    ///格挡模式5, 表示建筑开判定时
    /// </summary>
    Guard = 5,
    /// <summary>
    ///击破模式6, 表示建筑生命条归0时，建筑破碎进入
    /// </summary>
    Break = 6,
};
