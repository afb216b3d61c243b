// Stand-in for PowerUI (HTML UI library): the global settings, the image cache and the 3D input
// camera, kept as plain values; and, for the host, the calls that find an element and press on it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PowerUI
{
	public enum InputMode { None, Screen }
	public enum RenderMode { Atlas, NoAtlas }

	public static class UI
	{
		public static InputMode WorldInputMode;
		public static RenderMode RenderMode;
		public static int Rate;
		public static bool Started;

		public static void Start() { Started = true; }
		public static void SetRate(int rate) { Rate = rate; }

		/// <summary>For the host: the element with this id or this action attribute, in the newest live
		/// document first; an element that has mouse handlers wins over one that has none.</summary>
		public static Element FindElement(string idOrAction)
		{
			Func<Element, bool> match = e => e.id == idOrAction || e["action"] == idOrAction;
			List<Element> found = Enumerable.Reverse(WorldUI.all).SelectMany(u => u.document.body.node.Descendants().Select(Element.Of)).Where(e => e != null && match(e)).ToList();
			return found.FirstOrDefault(e => e.OnMouseDown != null || e.OnMouseUp != null) ?? found.FirstOrDefault();
		}

		/// <summary>For the host: fires the element's handlers with an event whose target is the element. False when it has none.</summary>
		public static bool MouseDown(Element e, int clientX = 0, int clientY = 0) { return Fire(e, e.OnMouseDown, clientX, clientY); }
		public static bool MouseUp(Element e, int clientX = 0, int clientY = 0) { return Fire(e, e.OnMouseUp, clientX, clientY); }
		public static bool MouseMove(Element e, int clientX = 0, int clientY = 0) { return Fire(e, e.OnMouseMove, clientX, clientY); }
		static bool Fire(Element e, UIEventHandler handlers, int x, int y)
		{
			if (handlers != null) handlers(new UIEvent { target = e, clientX = x, clientY = y, worldUI = e.worldUI });
			return handlers != null;
		}
	}

	public static class Input
	{
		public static Camera CameraFor3DInput;
	}

	/// <summary>Images that documents name as "cache://name".</summary>
	public static class ImageCache
	{
		static readonly Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();
		public static void Add(string name, Texture2D image) { images[name] = image; }
		public static Texture2D Get(string name) { Texture2D image; return images.TryGetValue(name, out image) ? image : null; }
	}
}
