// Stand-in for the AdMob Android plugin. It serves no ads: it keeps whether a banner is shown and
// where, so the start can show it.

public enum AdMobAndroidAd { phone320x50 }

public static class AdMobAndroid {
	public static bool bannerShown;
	public static float bannerX;
	public static float bannerY;

	// One pixel to a density-independent unit, as on a plain-density screen.
	public static float getScreenDensity () {
		return 1.0f;
	}

	public static void init (string publisherId) {
	}

	public static void createBanner (AdMobAndroidAd ad, float x, float y) {
		bannerShown = true;
		bannerX = x;
		bannerY = y;
	}

	public static void destroyBanner () {
		bannerShown = false;
	}
}
