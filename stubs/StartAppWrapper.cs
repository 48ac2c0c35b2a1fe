// Stand-in for the StartApp ad SDK: loadAd loads one ad; the back key shows it, once.
using System;

namespace StartApp {
	public static class StartAppWrapper {
		static bool loaded;
		public static void loadAd () { loaded = true; Console.WriteLine ("StartApp: ad loaded"); }
		public static bool onBackPressed (string gameObjectName) {
			if (!loaded) return false;
			loaded = false;
			Console.WriteLine ("StartApp: ad shown");
			return true;
		}
	}
}
