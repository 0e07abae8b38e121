//引导区域ID，10 为老虎机引导
public enum ZoneEnum
{
  U_Z_10_BUTIE = 10
}
