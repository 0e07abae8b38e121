//与 WeaponData.WeaponType 一致
public enum WeaponType
{
  Gun = 1,
  Dao = 2
}
