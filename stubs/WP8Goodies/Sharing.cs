// Stand-in for the WP8Goodies plug-in's Sharing: prints the e-mail it is asked to compose.
namespace WP8Goodies
{
	public static class Sharing
	{
		public static void ComposeEmail(string subject, string body, string to, string cc, string bcc)
		{
			UnityEngine.Debug.Log("WP8Goodies: ComposeEmail to " + to + ": " + subject);
		}
	}
}
