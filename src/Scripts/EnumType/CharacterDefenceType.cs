//与 Actor.DefenceType 一致
public enum CharacterDefenceType
{
  Armor = 4
}
