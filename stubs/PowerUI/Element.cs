// Stand-in for PowerUI (HTML UI library): an element of a document, over an HtmlAgilityPack node.
// The same node always gives the same Element, so handlers and styles stay on it. Mouse events come
// from the host (UI.MouseDown, UI.MouseUp, UI.MouseMove) and are not bubbled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using HtmlAgilityPack;
using PowerUI.Css;

namespace PowerUI
{
	public delegate void UIEventHandler(UIEvent e);

	public class UIEvent
	{
		public Element target;
		public int clientX, clientY;
		public WorldUI worldUI;
	}

	public static class Focus
	{
		public static Element Current;
	}

	public class Element
	{
		static readonly ConditionalWeakTable<HtmlNode, Element> wrappers = new ConditionalWeakTable<HtmlNode, Element>();
		public readonly HtmlNode node;
		public UIEventHandler OnMouseDown, OnMouseUp, OnMouseMove;
		ElementStyle elementStyle;

		Element(HtmlNode node) { this.node = node; }
		/// <summary>The element of an HTML node; null for text, comments and the document node.</summary>
		public static Element Of(HtmlNode node) { return node == null || node.NodeType != HtmlNodeType.Element ? null : wrappers.GetValue(node, n => new Element(n)); }

		/// <summary>An attribute's value, null when absent; setting null removes it.</summary>
		public string this[string attribute]
		{
			get { HtmlAttribute a = node.Attributes[attribute]; return a == null ? null : HtmlEntity.DeEntitize(a.Value); }
			set { if (value == null) node.Attributes.Remove(attribute); else node.SetAttributeValue(attribute, value); }
		}
		public string id { get { return this["id"]; } set { this["id"] = value; } }
		public string innerHTML { get { return node.InnerHtml; } set { node.InnerHtml = value ?? string.Empty; } }
		public Document document { get { return Document.Holding(node); } }
		public WorldUI worldUI { get { Document d = document; return d == null ? null : d.worldUI; } }
		public Element parentNode { get { return Of(node.ParentNode); } }
		public List<Element> childNodes { get { return node.ChildNodes.Select(Of).Where(e => e != null).ToList(); } }
		public Element firstChild { get { return childNodes.FirstOrDefault(); } }
		public ElementStyle style { get { return elementStyle ?? (elementStyle = new ElementStyle(this)); } }
		public ComputedStyle computedStyle { get { return style.Computed; } }

		List<Element> Descendants(Func<Element, bool> match) { return node.Descendants().Select(Of).Where(e => e != null && match(e)).ToList(); }
		public List<Element> getElementsByTagName(string tag) { return Descendants(e => string.Equals(e.node.Name, tag, StringComparison.OrdinalIgnoreCase)); }
		public Element getElementByTagName(string tag) { return getElementsByTagName(tag).FirstOrDefault(); }
		public List<Element> getElementsByClassName(string name) { return Descendants(e => e["class"] != null && e["class"].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Contains(name)); }
		public Element getElementByAttribute(string attribute, string value) { return Descendants(e => e[attribute] == value).FirstOrDefault(); }
		public Element getElementById(string id) { return getElementByAttribute("id", id); }

		public void scrollTo(int x, int y) { computedStyle.ScrollLeft = x; computedStyle.ScrollTop = y; }
		public void scrollBy(int dx, int dy) { scrollTo(computedStyle.ScrollLeft + dx, computedStyle.ScrollTop + dy); }
		public void Focus() { PowerUI.Focus.Current = this; }
		public void Unfocus() { if (PowerUI.Focus.Current == this) PowerUI.Focus.Current = null; }
	}
}
