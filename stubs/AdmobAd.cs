// Stand-in for the AdMob ad service, which is not rebuilt: it prints one line and shows no ad.
using System;

public class AdmobAd
{
	static AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance()
	{
		return instance;
	}

	public void LoadInterstitialAd()
	{
		Console.WriteLine("AdmobAd: interstitial asked for; the stand-in shows none");
	}
}
