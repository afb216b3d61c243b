// The Tutorial scene's tools (see Scenes.cs): the graph (its camera, holder, plane, 3D surface and
// the dummy demo), the magnifier with its lupa button, the trash label, the save manager, and a
// list tool. "Demos/Graph" and "Demos/Lists" start inactive: the host activates them once the
// lesson's graph page is shown (graph) or when a list is wanted.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static void TutorialExtras(Camera main)
	{
		Camera graphics = Add<Camera>("GraphicsCamera");
		graphics.gameObject.AddComponent<GraphicsCamera>();
		graphics.transform.position = new Vector3(100, 0, 0);
		graphics.rect = new Rect(0.7f, 0.7f, 0.3f, 0.3f);
		new GameObject("GraphicHolder").transform.position = graphics.transform.position;
		GraphicPlane plane = Add<GraphicPlane>("GraphicPlane");
		plane.gameObject.AddComponent<UIPositionElement>();
		plane.factorX = plane.factorY = 1;
		plane.baseX = 0.8f;
		plane.baseY = 0.6f;
		Add<Graphic3DTest>("Graphic3D").transform.position = new Vector3(0, 0, 50);
		Add<SaveManager>("SaveManager");

		GameObject demos = new GameObject("Demos");
		dummy graph = Add<dummy>("Graph");
		graph.m = new Material { color = Color.red };
		graph.m2 = new Material { color = Color.blue };
		graph.m3 = new Material { color = Color.black };
		Add<SelectionListDemo>("Lists").transform.parent = graph.transform.parent = demos.transform;
		foreach (Transform demo in demos.transform) demo.gameObject.SetActive(false);

		// The lupa button (NGUI, on the "2D GUI" layer) and the trash label, up right and down left of the view.
		UISprite lupa = Add<UISprite>("lupa");
		lupa.gameObject.AddComponent<BoxCollider>();
		lupa.gameObject.layer = LayerMask.NameToLayer("2D GUI");
		lupa.transform.position = new Vector3(6, 4, 0);
		Add<BoxCollider>("TrashLabel").transform.position = new Vector3(-6, -4, 0);

		// The magnifier: a narrower camera beside the main one, with its mask dragged by its collider.
		Camera zoom = Add<Camera>("CameraMask");
		zoom.fieldOfView = 30;
		zoom.transform.parent = main.transform;
		zoom.transform.localPosition = Vector3.zero;
		CameraMask magnifier = zoom.gameObject.AddComponent<CameraMask>();
		DragByCollider drag = Add<DragByCollider>("mask");
		drag.gameObject.AddComponent<BoxCollider>();
		drag.target = zoom.gameObject;
		drag.transform.parent = zoom.transform;
		magnifier.mask = drag.transform;
		magnifier.size = 0.5f;
		magnifier.lupaSprite = lupa;
		magnifier.spriteNameUp = "lupa";
		magnifier.spriteNameDown = "lupaActive";
	}
}

/// <summary>A lesson tool's choice lists, one of each kind of GUILayoutx.SelectionList; a double click logs its row.</summary>
public class SelectionListDemo : MonoBehaviour
{
	public string[] names = { "Point", "Line", "Plane" };
	public int selectedName, selectedContent;

	void OnGUI()
	{
		selectedName = GUILayoutx.SelectionList(selectedName, names, Picked);
		selectedContent = GUILayoutx.SelectionList(selectedContent, names.Select(n => new GUIContent(n)).ToArray(), Picked);
	}

	void Picked(int row) { Debug.Log("Double click on row " + row); }
}
