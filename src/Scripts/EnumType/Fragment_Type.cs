/// <summary>
/// Fragment categories for hero, weapon and mech, implicitly numbered from zero.
/// </summary>
public enum Fragment_Type
{
  Hero,
  Weapon,
  Mech,
}
