/*
 * Reports how the running build is hosted: Unity's genuine flag, whether it runs from a local file
 * URL, and whether it is served from a given web domain or exact path.
 */
using UnityEngine;

public class XApplicationSecurity {
	public static bool isGenuine {
		get {
			return Application.genuine;
		}
	}

	public static bool isHacked {
		get {
			return !isGenuine;
		}
	}

	public static bool isRunningLocal {
		get {
			return XApplication.runningPath.ToLower().StartsWith("file:///");
		}
	}

	public static bool IsRunningOnDomain(string domain, bool includeHttps = true) {
		string path = Application.absoluteURL.ToLower();
		domain = domain.ToLower();
		return path.StartsWith("http://" + domain) || path.StartsWith("http://www." + domain) || includeHttps && (path.StartsWith("https://" + domain) || path.StartsWith("https://www." + domain));
	}

	public static bool IsRunningOnPath(string path) {
		return XApplication.runningPath.ToLower() == path.ToLower();
	}
}
