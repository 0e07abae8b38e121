/// <summary>
/// Three values, 1 to 3, named easy, normal and hard.
/// </summary>
public enum TJLButton
{
  EASY = 1,
  NORMAL = 2,
  HARD = 3
}
