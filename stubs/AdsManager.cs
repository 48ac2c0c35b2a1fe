// Stand-in for the game's ad layer (AdMob banner and interstitial, Heyzap): each call prints what would show.
using System;

public class AdsManager {
	public static readonly AdsManager Instance = new AdsManager ();
	public void HideBanner () { Console.WriteLine ("AdsManager: banner hidden"); }
	public void ShowSmartBannerAtTop () { Console.WriteLine ("AdsManager: banner shown at top"); }
	public void ShowInterstitial () { Console.WriteLine ("AdsManager: interstitial shown"); }
	public void ShowHeyzappadd () { Console.WriteLine ("AdsManager: Heyzap ad shown"); }
}
