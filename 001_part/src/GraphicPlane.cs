using PowerUI;
using UnityEngine;

public class GraphicPlane : MonoBehaviour {

	public DraggableGUIPanel topPanel;
	private int framesWaiting = 0;
	public float factorX, factorY, baseX, baseY;
	private bool isActive = true;

	public void Update () {
		
		if (isActive) {
			// it have some sort of problem to just get the element after the prefab is initialized
			if (framesWaiting++ > 2) {
				UIPositionElement uiTrans = GetComponent<UIPositionElement>();
				// The size is replaced only if it still equals factorX and factorY, so a size
				// changed elsewhere is left alone.
				if (uiTrans.relativeSize.x == factorX &&
					uiTrans.relativeSize.y == factorY) { // we see if the relation has not changed before			
					uiTrans.relativeSize = new Vector2(baseX / transform.localScale.x, baseY / transform.localScale.y);
				}

				isActive = false;
			}
		}
	}
}
