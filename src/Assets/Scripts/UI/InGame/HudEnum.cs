/// <summary>
/// 窗体层级
/// </summary>
public enum HudLevelType
{
  None = 0,
  MainMenu = 1,
  NestPanel = 2,
  Middle = 3,
  PopPanel = 4,
  Tips = 5,
}

/// <summary>
/// 窗体背景
/// </summary>
public enum HudReturnBgType
{
  None = 0,
  Type1 = 1,
  Type2 = 2,
  Type3 = 3,
  Custom = 20,
}

public enum HudDestroyType
{
  /// <summary>
  /// None is the default value of a field of this type.
  /// </summary>
  None,
  Destroy,      //删除
  Hide,         //隐藏
}

public enum HudLoadType
{
  None = 0,
  Download = 1,
  Loader = 2,
}
