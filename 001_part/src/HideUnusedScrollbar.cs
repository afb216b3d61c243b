/*
 * Each frame, the slider group is shown at initialAlpha and made interactive only when the content
 * is taller than its holder; otherwise it is hidden and blocks input.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideUnusedScrollbar : MonoBehaviour
{
	public RectTransform contentHolder;
	public RectTransform scrollableContent;
	public CanvasGroup sliderGroup;
	public float initialAlpha = 1.0f;
	void Start ()
	{
		if (this.contentHolder == null || this.scrollableContent == null || this.sliderGroup == null)
		{
			Debug.LogError("HideUnusedScrollbar not properly setup");
			// Disabling the component stops Update, which would otherwise dereference the missing
			// references.
			this.enabled = false;
		}
	}
	void Update ()
	{
	    // Equal heights count as not scrollable.
	    if (this.scrollableContent.rect.height > this.contentHolder.rect.height)
		{
			this.sliderGroup.interactable = true;
			this.sliderGroup.alpha = this.initialAlpha;
		}
		else
		{
			this.sliderGroup.interactable = false;
			this.sliderGroup.alpha = 0;
		}
	}
}
