//MainButton.Group：0 主界面，1 荣耀，3 商店，5 购买
public enum ButtonGroup
{
  MEDAL_BUTTON = 2,
  TIAOJIAN_BUTTON = 4
}
