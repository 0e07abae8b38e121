/// <summary>
/// Reports whether the lowercased text contains any listed word as a substring; null or empty text
/// gives false.
/// </summary>
public class FilterKeyWordsNode
{
	//敏感词
	private static string[] m_Words = new string[] { "傻逼", "操你", "他妈的", "fuck", "shit" };

	public static bool CheckSensitiveWord(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		string lower = text.ToLower();
		foreach (string word in m_Words)
		{
			if (lower.Contains(word))
			{
				return true;
			}
		}
		return false;
	}
}
