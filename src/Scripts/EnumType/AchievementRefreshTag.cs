//MedalControler 里达成的成就 Progress 记为 -100
public enum AchievementRefreshTag
{
  RequestFinished = -100
}
