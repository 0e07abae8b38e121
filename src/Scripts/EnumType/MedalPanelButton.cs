/// <summary>
/// Numbers the medal panel's two buttons: achievements 0, daily 1.
/// </summary>
public enum MedalPanelButton
{
  ACHIEVEMENT_BUTTON = 0,
  DAILY_BUTTON = 1
}
