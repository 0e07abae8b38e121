//AttackDefenceFactors 表的行
public enum AttackType
{
  Fighter = 9
}
