/*
 * Exposes Unity's SystemInfo.deviceUniqueIdentifier through a static property.
 */
using UnityEngine;

public class XSystemInformation {
	public static string uniqueIdentifier {
		get {
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
}
