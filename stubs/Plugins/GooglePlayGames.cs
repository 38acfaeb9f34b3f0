// Stand-in for the Google Play Games plugin (GooglePlayGames): nobody signs in.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		// Nobody is signed in, so there is nothing to sign out of
		public void SignOut()
		{
		}
	}
}
