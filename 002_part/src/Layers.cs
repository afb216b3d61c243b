/*
 * Named layer indices, held as static int fields that any caller can reassign.
 */
using UnityEngine;

public static class Layers {
	public static int Default = 0;
	public static int TransparentFX = 1;
	public static int IgnoreRaycast = 2;
	public static int Water = 4;
}
