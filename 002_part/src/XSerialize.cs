/*
 * Converts objects to and from XML strings with XmlSerializer, returning default(T) or null
 * instead of throwing when anything fails.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

public class XSerialize {
	public static T FromXML<T>(string xml) {
		T instance = default(T);
		try {
			XmlSerializer xs = new XmlSerializer(typeof(T));
			UTF8Encoding utf8Encode = new UTF8Encoding();
			byte[] bytes = utf8Encode.GetBytes(xml);
			MemoryStream ms = new MemoryStream(bytes);
			XmlReaderSettings settings = new XmlReaderSettings();
			// With a null XmlResolver, external resources referenced by the document are not
			// fetched.
			settings.XmlResolver = null;
			instance = (T)xs.Deserialize(XmlReader.Create(ms, settings));
		} catch {
			return default(T);
		}
		if(instance != null) {
			return instance;
		} else {
			return default(T);
		}
	}

	public static string ToXML<T>(T classToSerialize) {
		string result = string.Empty;
		try {
			MemoryStream ms = new MemoryStream();
			XmlSerializer xs = new XmlSerializer(typeof(T));
			// UTF8Encoding(false) omits the byte order mark, so the returned string starts with
			// the XML declaration rather than an invisible BOM character.
			XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, new UTF8Encoding(false));
			xs.Serialize(xmlTextWriter, classToSerialize);
			ms = (MemoryStream)xmlTextWriter.BaseStream;
			UTF8Encoding utf8Encode = new UTF8Encoding();
			result = utf8Encode.GetString(ms.ToArray());
		} catch {
			return null;
		}
		return result;
	}
}
