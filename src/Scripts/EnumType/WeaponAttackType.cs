/// <summary>
/// Declares a single weapon attack kind, Melee, with value 0.
/// </summary>
public enum WeaponAttackType
{
  Melee = 0
}
