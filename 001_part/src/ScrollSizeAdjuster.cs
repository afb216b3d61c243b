/*
 * Each frame, sets the VerticalLayoutGroup spacing to a fraction of a reference child's height and
 * resizes its own rect to fit numberOfActiveChildren rows; BookcaseSecurityHandler sets that count
 * after login.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollSizeAdjuster : MonoBehaviour
{
	public RectTransform baseForSizeOfChildren;
	public int numberOfActiveChildren = 12;
	public float spacingAsPercentageOfChildren = 0.1f;

	RectTransform myTransform;
	VerticalLayoutGroup myLayout;
	
	// Use this for initialization
	public void Start ()
	{
		// Update relies on both components found here, so the GameObject needs a
		// VerticalLayoutGroup and Start must run first.
		myTransform = this.gameObject.GetComponent<RectTransform>();
		myLayout = this.gameObject.GetComponent<VerticalLayoutGroup>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (this.baseForSizeOfChildren == null)
			return;

		// For a reference height of 100 and a fraction of 0.1, spacing is 10, and 3 children give
		// 3 * (100 + 10) = 330, which includes spacing after the last child.
		myLayout.spacing = this.baseForSizeOfChildren.rect.height * spacingAsPercentageOfChildren;
		myTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 
		                                      this.numberOfActiveChildren * (this.baseForSizeOfChildren.rect.height + myLayout.spacing));
	}
}
