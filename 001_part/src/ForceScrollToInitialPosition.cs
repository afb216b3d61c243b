/*
 * Pins the ScrollRect on the same GameObject to initialPosition by reapplying it once per frame
 * while framesToHold stays above zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ForceScrollToInitialPosition : MonoBehaviour
{
	ScrollRect scroller;
	public Vector2 initialPosition = Vector2.zero;
	public float framesToHold = 10;
	// Use this for initialization
	void Start ()
	{
		this.scroller = this.gameObject.GetComponent<ScrollRect>();
		StartCoroutine("ForceScroll");
	}

	IEnumerator ForceScroll()
	{
		if (this.scroller == null)
			yield break;

		while (framesToHold > 0)
		{
			this.scroller.verticalNormalizedPosition = initialPosition.y;
			this.scroller.horizontalNormalizedPosition = initialPosition.x;
			// framesToHold is a float, so 2.5 runs three frames: 2.5, 1.5 and 0.5 each pass the
			// check.
			this.framesToHold--;
			yield return null;
		}
	}
}
