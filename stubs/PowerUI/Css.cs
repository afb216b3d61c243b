// Stand-in for PowerUI (HTML UI library): an element's style. Properties read and write the inline
// `style` attribute (absent reads as null); the computed layout numbers are plain values the host may set.
using System.Collections.Generic;
using System.Linq;

namespace PowerUI.Css
{
	public class ComputedStyle
	{
		public int ContentHeight, ScrollTop, ScrollLeft, PixelWidth, PixelHeight, OffsetLeft, OffsetTop;
	}

	public class ElementStyle
	{
		readonly Element element;
		public readonly ComputedStyle Computed = new ComputedStyle();

		public ElementStyle(Element element) { this.element = element; }

		/// <summary>An inline property by its CSS name ("font-size"); setting null or "" removes it.</summary>
		public string this[string property]
		{
			get { string value; return Parse().TryGetValue(property, out value) ? value : null; }
			set
			{
				Dictionary<string, string> all = Parse();
				if (string.IsNullOrEmpty(value)) all.Remove(property); else all[property] = value;
				element["style"] = all.Count == 0 ? null : string.Join(" ", all.Select(p => p.Key + ":" + p.Value + ";"));
			}
		}

		Dictionary<string, string> Parse()
		{
			Dictionary<string, string> all = new Dictionary<string, string>();
			foreach (string part in (element["style"] ?? string.Empty).Split(';'))
			{
				int colon = part.IndexOf(':');
				if (colon > 0) all[part.Substring(0, colon).Trim().ToLowerInvariant()] = part.Substring(colon + 1).Trim();
			}
			return all;
		}

		public string fontSize { get { return this["font-size"]; } set { this["font-size"] = value; } }
		public string color { get { return this["color"]; } set { this["color"] = value; } }
		public string display { get { return this["display"]; } set { this["display"] = value; } }
		public string backgroundImage { get { return this["background-image"]; } set { this["background-image"] = value; } }
		public string left { get { return this["left"]; } set { this["left"] = value; } }
		public string top { get { return this["top"]; } set { this["top"] = value; } }
		public string width { get { return this["width"]; } set { this["width"] = value; } }
		public string height { get { return this["height"]; } set { this["height"] = value; } }
		public string padding { get { return this["padding"]; } set { this["padding"] = value; } }
	}
}
