// Stand-in for the RevMob SDK's IRevMobListener: the messages RevMob sends to its listener object.
public interface IRevMobListener
{
	void AdDidReceive(string revMobAdType);
	void AdDidFail(string revMobAdType);
	void AdDisplayed(string revMobAdType);
	void UserClickedInTheAd(string revMobAdType);
	void UserClosedTheAd(string revMobAdType);
	void InstallDidReceive(string revMobAdType);
	void InstallDidFail(string revMobAdType);
}
