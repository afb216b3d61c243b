// Stand-in for PowerUI (HTML UI library): a WorldUI is an HTML document placed in the scene on a
// game object of its own. Its size, resolution and origin are only stored; nothing is laid out or drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using HtmlAgilityPack;
using UnityEngine;

namespace PowerUI
{
	public class WorldUI
	{
		static readonly List<WorldUI> created = new List<WorldUI>();
		public readonly GameObject gameObject;
		public readonly Document document;
		public int pixelWidth, pixelHeight;
		public float resolutionX, resolutionY, depthResolution, originX, originY;
		public FilterMode TextFilterMode;

		public WorldUI(string name) : this(name, 0, 0) { }
		public WorldUI(string name, int widthPX, int heightPX)
		{
			gameObject = new GameObject(name);
			document = new Document(this);
			SetDimensions(widthPX, heightPX);
			created.Add(this);
		}

		/// <summary>For the host: the WorldUIs whose game object still lives, oldest first.</summary>
		public static List<WorldUI> all { get { created.RemoveAll(u => u.gameObject == null); return new List<WorldUI>(created); } }

		public Transform transform { get { return gameObject.transform; } }
		public int Layer { get { return gameObject.layer; } set { gameObject.layer = value; } }
		public void SetDimensions(int widthPX, int heightPX) { pixelWidth = widthPX; pixelHeight = heightPX; }
		public void SetResolution(float x, float y) { resolutionX = x; resolutionY = y; }
		public void SetDepthResolution(float depth) { depthResolution = depth; }
		public void SetOrigin(float x, float y) { originX = x; originY = y; }
		public void UpdateResolution() { }
	}

	/// <summary>The HTML document of a WorldUI: an empty body at first.</summary>
	public class Document
	{
		static readonly ConditionalWeakTable<HtmlNode, Document> roots = new ConditionalWeakTable<HtmlNode, Document>();
		public readonly WorldUI worldUI;
		public readonly Element html, body;

		public Document(WorldUI worldUI)
		{
			this.worldUI = worldUI;
			HtmlDocument doc = new HtmlDocument();
			doc.LoadHtml("<html><head></head><body></body></html>");
			roots.Add(doc.DocumentNode, this);
			html = Element.Of(doc.DocumentNode.SelectSingleNode("html"));
			body = Element.Of(doc.DocumentNode.SelectSingleNode("html/body"));
		}

		/// <summary>The document that holds the node, or null when it is in none.</summary>
		internal static Document Holding(HtmlNode node)
		{
			while (node.ParentNode != null) node = node.ParentNode;
			Document d;
			return roots.TryGetValue(node, out d) ? d : null;
		}

		public Element getElementById(string id) { return html.getElementById(id); }
		public List<Element> getElementsByTagName(string tag) { return html.getElementsByTagName(tag); }
		public List<Element> getElementsByClassName(string name) { return html.getElementsByClassName(name); }
	}
}
