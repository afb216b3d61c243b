/*
 * Builds store links from a mobile app id. On iOS, detected through XApplicationPlatform.isiOS, it
 * returns an App Store link; on Android, detected through isAndroid, a Google Play market link; on
 * other platforms it logs a warning and returns null. Overloads that take two ids pick the Android
 * package or the Apple id by platform. Overloads with open set to true pass the link to
 * Application.OpenURL before returning it.
 */
using UnityEngine;

public static class XMobile {
	public static string AppURL(string id) {
		if(XApplicationPlatform.isiOS) {
			return "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware&id=" + id;
		} else if(XApplicationPlatform.isAndroid) {
			return "market://details?id=" + id;
		} else {
			Debug.LogWarning("AppURL not supported on platform '" + XApplicationPlatform.platform + "'!");
			return null;
		}
	}

	/// <summary>
	/// The URL is built twice, once for OpenURL and once for the return value; both calls yield the
	/// same string.
	/// </summary>
	public static string AppURL(string id, bool open) {
		if(open) {
			Application.OpenURL(AppURL(id));
		}
		return AppURL(id);
	}

	public static string AppURL(string androidPackage, string appleId) {
		if(XApplicationPlatform.isAndroid || XApplicationPlatform.isiOS) {
			return AppURL(XApplicationPlatform.isAndroid ? androidPackage : appleId);
		} else {
			Debug.LogWarning("AppURL not supported on platform '" + XApplicationPlatform.platform + "'!");
			return null;
		}
	}

	/// <summary>
	/// On an unsupported platform with open true, the inner call logs its warning and then this
	/// method logs again, so one call can produce two warnings.
	/// </summary>
	public static string AppURL(string androidPackage, string appleId, bool open) {
		if(open) {
			Application.OpenURL(AppURL(androidPackage, appleId));
		}
		if(XApplicationPlatform.isAndroid || XApplicationPlatform.isiOS) {
			return AppURL(androidPackage, appleId);
		} else {
			Debug.LogWarning("AppURL not supported on platform '" + XApplicationPlatform.platform + "'!");
			return null;
		}
	}

	public static string RateURL(string id) {
		if(XApplicationPlatform.isiOS) {
			return "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + id;
		} else if(XApplicationPlatform.isAndroid) {
			// On Android the rating link is the same details page that AppURL returns; only iOS
			// has a separate reviews link.
			return "market://details?id=" + id;
		} else {
			Debug.LogWarning("AppURL not supported on platform '" + XApplicationPlatform.platform + "'!");
			return null;
		}
	}
	
	public static string RateURL(string id, bool open) {
		if(open) {
			Application.OpenURL(RateURL(id));
		}
		if(XApplicationPlatform.isiOS || XApplicationPlatform.isAndroid) {
			return RateURL(id);
		} else {
			Debug.LogWarning("RateURL not supported on platform '" + XApplicationPlatform.platform + "'!");
			return null;
		}
	}

	/// <summary>
	/// Android selects androidPackage and iOS selects appleId; the chosen id is then turned into a
	/// link by the single-id RateURL.
	/// </summary>
	public static string RateURL(string androidPackage, string appleId) {
		if(XApplicationPlatform.isiOS || XApplicationPlatform.isAndroid) {
			return RateURL(XApplicationPlatform.isAndroid ? androidPackage : appleId);
		} else {
			Debug.LogWarning("RateURL not supported on platform '" + XApplicationPlatform.platform + "'!");
			return null;
		}
	}

	public static string RateURL(string androidPackage, string appleId, bool open) {
		if(open) {
			Application.OpenURL(RateURL(androidPackage, appleId));
		}
		if(XApplicationPlatform.isiOS || XApplicationPlatform.isAndroid) {
			return RateURL(androidPackage, appleId);
		} else {
			Debug.LogWarning("RateURL not supported on platform '" + XApplicationPlatform.platform + "'!");
			return null;
		}
	}
}
