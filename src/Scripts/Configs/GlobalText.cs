/*
 * Central table of the game's player-facing text and colors as static members. Fixed strings are
 * plain fields, and many hold string.Format placeholders such as {0} and inline color tags made of
 * a bracketed hex code closed by [-]. Purchase and button wording are properties that read
 * PGIAPManager.sharedInstance on every access, so they follow its MobileType and Declaration
 * values without any reload. The color arrays are fixed tables whose entries follow the order of
 * their own comments.
 */
using UnityEngine;

public class GlobalText
{
    /// <summary>
    /// Each quest type key maps to a format string for its caller's argument. Defense, Money and
    /// Endless are a bare {0}, so the argument is shown unchanged.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string> QuestText = new System.Collections.Generic.Dictionary<string, string>()
    {
        {"Escape","{0}秒内抵达撤离点!"},            
        {"Survive","抵挡{0}波敌人的进攻!"},
        {"Defense","{0}"},
        {"Boss","击杀{0}!"},
        {"Money","{0}"},        
        {"Endless","{0}" },
        {"Kill","击杀{0}只僵尸!" },
    };

    /// <summary>
    /// Forty tip lines, indexes 0 to 39, with no keys.
    /// </summary>
    public static string[] TipsText = new[]{
        "关卡又失败了？何不去武器商店购买新武器？",
        "火箭筒能造成范围性杀伤，并且能对大型的僵尸造成致命打击。",
        "激光枪可以通过弹射攻击多名敌人，而且能有效地减速敌人。",
        "狙击枪能对直线上所有敌人造成伤害，因此射击时请选好角度！",
        "为喜爱的武器升级吧！这能大幅提升它的战斗力。",
        "你有尝试新角色吗？那些属性和天赋俱佳的角色在战斗中有更大优势。",
        "更高品质的角色和武器在升级时能增加更多的战斗力！",
        "品质从低到高依次是：普通，优良，稀有，超凡，传奇！",
        "突围模式中的毒气会对你造成大量伤害，请避开它们",
        "近战攻击击飞敌人，就能使用无双火炮技能",
        "角色拥有不同的天赋技能和得意武器，活用它们来取得战斗优势吧！",
        "拥有了新角色一定要记得升级哦，有些角色后期可是很强力的！",
        "角色升级能提升属性和天赋技能的强度，还能加强专属武器的效果",
        "按住攻击键可以连续攻击！",
        "同时按住摇杆和攻击键可以一边移动一边进行持续攻击！",
        "使用翻滚能突破敌人的包围！",
        "关键时刻召唤机甲变身，就能逆转局势！",
        "战斗并不意味着一直向前，一边后退一边攻击会让你更安全。",
        "突围模式时间结束会有毒气爆发，请尽快撤离",
        "近战大招能够帮助你迅速击飞敌人",
        "守卫模式的大部分敌人都不会攻击你，但是会飞快冲向护盾",
        "世界BOSS中也是能够使用机甲和大招的！",
        "守卫模式中需要你阻止任何敌人靠近力场护盾",
        "时刻关注着Boss的举动，以便躲开它们的技能。",
        "记得时常查看你的成就和每日任务，它们会给予你丰厚的奖励。",
        "使用枪械会消耗子弹，记得战斗前补充好弹药哦！",
        "关卡获得S级评价会增加战斗力呦！",
        "手雷威力很大，对付强大的敌人特别有效哦！",
        "小克拥有强大的回复力，此乃居家旅行，杀僵越货必备神技。",
        "排行榜上榜后每天都会有奖励的，一定要记得领取哦！",
        "机甲芯片需要挑战世界Boss才能获得，有了它才能给机甲升级！",
        "灵活使用近战武器和枪械组合，能够打出更高的伤害。",
        "当你缺少材料时，记得去世界BOSS副本看看吧！",
        "每天挑战世界BOSS副本都能获得丰厚的奖励呦！",
        "某些关卡需要你完成指定的任务才能解锁。",
        "使用近战技能能迅速帮你将敌人击飞。",
        "升级角色专属武器能够提升近战技能伤害。",
        "机甲模式会考验你机甲的等级，记得一定要升级机甲呦！",
        "熟练使用进阶技巧无双火炮，这将会是你的通关神技！",
        "金币悬赏中在限定时间内击杀BOSS可以开启奖励时间。",
        };

    /// <summary>
    /// Verbatim string in which {0} and {1} are joined by a middle dot.
    /// </summary>
    public static string warzoneFormat = @"{0}·{1}区";
    public static string UnlockWeaponTip = "[{0}]";
    public static string UnlockDayWeaponTip = "登录{0}天";
    /// <summary>
    /// Takes three arguments: the name, then the amount and the currency word. \n breaks the line
    /// between them.
    /// </summary>
    public static string UnlockHeroTip = "解锁：[ffe400]{0}[-]\n花费[ffe400]{1}{2}[-]立即获取!";
    public static string GoldString = "金币";
    public static string GemString = "钻石";

    public static string DailyAwardsTitle = "第{0}天";

    public static string DialogTitleTip = "提示";
    
    public static string Purchase_Success= "购买成功";
    public static string Purchase_Fail ="购买失败";
    public static string Please_Try_Again ="真遗憾，您的购买失败了，何不再试一次？";
    public static string New_Hero_Selected = "新角色已使用！";
    public static string New_Weapon_Buy ="武器购买成功！快装备上吧！";
    public static string New_Weapon_Equiped = "新武器已装备！";
    public static string New_Weapon_Unlocked = "有新武器解锁，去商店看看吧!";
    public static string New_Hero_Unlocked = "有新角色解锁，去商店看看吧!";
    public static string HeroFragmentName = "DNA";
    public static string WeaponFragmentName ="部件";
    public static string TJL = "世界Boss";
    public static string DuiHuan ="兑换";
    public static string Huode = "获得";
    public static string TJLTips = "第二章完成后解锁";
    public static string MainLineLockTips= "完成主线任务后开启";
    public static string UnLockTips = "通过 {0} 后解锁";
    public static string DuiHuanError = "兑换码错误";
    /// <summary>
    /// {0} is the task text and {1}/{2} is the progress shown in the brackets. The finished variant
    /// below takes only {0}.
    /// </summary>
    public static string TaskButtonContent = "【[ffff00]主线[-]】{0}({1}/{2})";
    public static string TaskButtonFinishedContent = "【[ffff00]主线[-]】[00cc00]{0}(领取奖励)[-]";
    public static string PowerTips = "战斗力：{0}";
    /// <summary>
    /// {0} is the count used and {1} is the daily total.
    /// </summary>
    public static string TJLCountTips = "今日{0}/{1}";
    public static string ShengJi = "升级";
    public static string LijiHuode = "立即获得";
    public static string LijiLingqu = "立即领取";
    public static string Lingqu = "领取";
    public static string YongYou = "已拥有";
    public static string GouJian ="构建";
    public static string Liji = "立即";
    public static string Queding = "确定";
    public static string LijiGouJian = "立即构建";
    public static string FREE = "免费";
    public static string Chouqu = "抽取";
    /// <summary>
    /// {0} is the number of DNA still missing.
    /// </summary>
    public static string DNABuildText = "您还缺[ffd200]{0}[-]个DNA来构建角色";
    public static string DNABuildTJLText = "【世界Boss】\n{0} 难度{1}";
    public static string DNABuildMapText = "【关 卡】\n{0}";
    public static string DNABuildEndSlotText = "【战后翻牌】\n{0}";
    public static string DNABuildSlotText = "【抽 奖】\n抽奖可获得";
    public static string DNABuildFullText = "您可以立即构建！";
    public static string DNADUIHUAN = "是否将多余[ffd200]DNA[-]兑换为：[ffd200]{0}[-]金币";
    public static string WeaponBuildText = "需要获得[ffd200]部件[-]才能解锁武器";
    public static string GloryTipText = "需要进入[ffd200]3000名[-]才有奖励，请继续努力哦！";
    public static string TJLTitle = "第{0}章";
    public static string FragmentGET1 = "概率获得";
    public static string TJLLockTip = "解锁条件：收集[ffd200]{0}[-]颗星星";

    public static string TousuText1 = "0000-00000000";
    public static string TousuText2 = "1000000000";
    public static string TousuText3 = "官方唯一投诉热线.";
    public static string TousuText4 = "7X24";
    public static string TousuText5 = "100000000";

    #region 任务文本
    public static string TargetKill = "还需消灭[ffd200]{0}[-]个僵尸";
    /// <summary>
    /// Takes the current and the total wave. The text below shows the remaining and total shield
    /// energy.
    /// </summary>
    public static string TargetSurvive = "抵挡[ffd200]{0}/{1}[-]波敌人的进攻";
    public static string TargetSurviveText = "力场护盾能量剩余：[ffd200]{0}/{1}[-]";
    public static string TargetEscape = "[ffd200]{0}[-]";
    public static string TargetEscapeText = "s后毒气爆发，迅速撤离";
    public static string TargetBossOne = "击杀[ffd200]{0}[-]";
    public static string TargetBoss = "还需击杀[ffd200]{0}[-]个Boss";
    public static string TargetSpawnDelayTime = "距离下一波还剩[ffd200]{0}[-]秒";
    public static string TargetTJL = "还剩[ffd200]{0}[-]s时间";
    #endregion

    public static string Hero = "角色";
    public static string Weapon = "武器";
    public static string Mech = "机甲";
    public static string Rank = "排行榜";
    public static string Medal = "成就";
    public static string Gift = "礼包";
    public static string Slot = "幸运抽奖";
    
    /// <summary>
    /// Chosen on each read: MobileType 3 gives a version with the price highlighted, 100 gives an
    /// empty string, and any other value gives the plain version. {0} is the price and {1} is the
    /// amount bought.
    /// </summary>
    public static string Not_Enough_Golds
    {
        get
        {
            if(PGIAPManager.sharedInstance.MobileType==3)
               return "当前金币不足，是否花费 [ffff00]{0}[-] 元购买{1}金币?";
            else if(PGIAPManager.sharedInstance.MobileType==100)
                return "";
            else
                return "当前金币不足，是否花费{0}元购买{1}金币?";
        }
    }
    /// <summary>
    /// Same MobileType branches as Not_Enough_Golds, worded for gems.
    /// </summary>
    public static string Not_Enough_Gems
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == 3)
                return "当前钻石不足，是否花费 [ffff00]{0}[-] 元购买{1}钻石?";
            else if (PGIAPManager.sharedInstance.MobileType == 100)
                return "";
            else
                return "当前钻石不足，是否花费{0}元购买{1}钻石?";
        }
    }
    /// <summary>
    /// MobileType 100 puts a currency sign before the amount, and every other value puts a currency
    /// word after it.
    /// </summary>
    public static string BuyPrice
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == 100)
                return "￥{0}";
            else
                return "{0}元";
        }
    }

    public static string GouMaiQueding
    {
        get
        {
            // Declaration 1 replaces the purchase word with another word. GouMaiShengji, GouMai,
            // LijiGouMai, LijiFuHuo and OneKey repeat this two-way switch.
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return "确定";
            else
                return "购买";
        }
    }
    public static string GouMaiShengji
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return "升级";
            else
                return "购买";
        }
    }

    public static string GouMai
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return "获得";
            else
                return "购买";
        }
    }
    public static string LijiGouMai
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return "立即领取";
            else
                return "立即购买";
        }
    }
    public static string LijiFuHuo
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return "立即复活";
            else
                return "立即购买";
        }
    }
    public static string OneKey
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return "一键满级";
            else
                return "购买满级";
            
        }
    }

    /// <summary>
    /// With Declaration 1 this is a gray of 102/255 per channel, and otherwise opaque white.
    /// </summary>
    public static Color TipColor
    {
        get 
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return new Color(102/255.0f, 102/255.0f, 102/255.0f, 1.0f);
            else
                return new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 1.0f);
        }       
    }
    /// <summary>
    /// Same switch as TipColor, but the gray is 0.44 per channel.
    /// </summary>
    public static Color UpgradeColor
    {
        get
        {
            if (PGIAPManager.sharedInstance.Declaration == 1)
                return new Color(0.44f, 0.44f, 0.44f, 1.0f);
            else
                return new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 1.0f);
        }
    }

    /// <summary>
    /// Same MobileType branches as Not_Enough_Golds, and {0} is the price.
    /// </summary>
    public static string OneKeyText
    {
        get 
        {
            if (PGIAPManager.sharedInstance.MobileType == 3)
                return "一键满级仅需 [ffff00]{0}[-] 元，确认购买？";
            else if (PGIAPManager.sharedInstance.MobileType == 100)
                return "";
            else
                return "一键满级仅需{0}元，确认购买？";
        }        
    }
    /// <summary>
    /// Same MobileType branches, and {0} is the price.
    /// </summary>
    public static string ZhouMoText
    {
        get
        {
            if (PGIAPManager.sharedInstance.MobileType == 3)
                return "仅需 [ffff00]{0}[-] 元。";
            else if (PGIAPManager.sharedInstance.MobileType == 100)
                return "";
            else
                return "仅需{0}元。";
        }
    }
    
    /// <summary>
    /// Five entries paired by index with WeaponNameBottomColor, in the color order of the comments.
    /// </summary>
    public static Color[] WeaponNameTopColor = new Color[5]
    {
        new Color(1.0f, 1.0f, 1.0f), // 灰白
        new Color(144.0f/255, 1.0f, 79.0f/255), // 绿
        new Color(131.0f/255, 1.0f, 1.0f), // 蓝
        new Color(1.0f, 125.0f/255, 235.0f/255), // 紫
        new Color(1.0f, 254.0f/255, 181.0f/255), // 橙
    };

    public static Color[] WeaponNameBottomColor = new Color[5]
    {
        new Color(86.0f/255, 86.0f/255, 86.0f/255), // 灰白
        new Color(27.0f/255, 191.0f/255, 0), // 绿
        new Color(0, 60.0f/255, 1.0f), // 蓝
        new Color(108.0f/255, 0, 1.0f), // 紫
        new Color(1.0f, 132.0f/255, 0), // 橙
    };

    /// <summary>
    /// Three entries paired by index with ComboBottomColor. The first two top colors are the same
    /// white.
    /// </summary>
    public static Color[] ComboTopColor = new Color[3]
    {       
        new Color(255.0f/255, 255.0f/255, 255.0f/255), // 灰白      
        new Color(255.0f/255, 255.0f/255, 255.0f/255),
        new Color(255.0f/255, 245.0f/255, 148.0f/255), // 橙
    };

    public static Color[] ComboBottomColor = new Color[3]
    {
        new Color(0, 198.0f/255, 1.0f),
        new Color(199/255.0f, 66/255.0f, 1.0f), // 紫
        new Color(240/255.0f, 112/255.0f, 23/255.0f), // 橙
    };


}
