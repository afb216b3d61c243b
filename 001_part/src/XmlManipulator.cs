/*
 * Turns objects into XML text with XmlSerializer, stores them as filePath/name.xml, and reads such
 * files back. CreateXML serializes to a UTF-8 string via a memory stream and writes it as a fresh
 * file. LoadXML reads the whole file and deserializes it into the given type, which the caller
 * casts. Both methods add the ".xml" extension themselves.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

public class XmlManipulator {
	private string UTF8ByteArrayToString(byte[] characters)
	{
	      
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	 
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	private string SerializeObject(object pObject)
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(pObject.GetType());
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		// BaseStream is the same memory stream, now holding the serialized bytes.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}
	 
	// Here we deserialize it back into its original form
	private object DeserializeObject(string pXmlizedString, System.Type t)
	{
		XmlSerializer xs = new XmlSerializer(t);
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextReader xmlTextReader = new XmlTextReader(memoryStream);
		// A null resolver keeps the reader from fetching external resources, such as DTDs
		// referenced in the file.
		xmlTextReader.XmlResolver = null;
		return xs.Deserialize(xmlTextReader);
	}
	
	public void CreateXML(object myData, string fileName, string filePath) {
		string path = fileName;
		// Does nothing if the folder already exists.
		Directory.CreateDirectory(filePath);
		string data = SerializeObject(myData);
		// File informationen auslesen
		StreamWriter writer;
		FileInfo t = new FileInfo(@filePath+"/"+path+".xml");
		if(!t.Exists)
		{
		// Create the File
			writer = t.CreateText();
		}
		else
		{
			t.Delete();
			writer = t.CreateText();
		}
		writer.Write(data);
		writer.Close();
		Debug.Log("File saved under "+filePath+" with name "+path);
	}
	 
	public object LoadXML(System.Type t, string file, string filePath) {
		string path = file+".xml";
		
		// File informationen auslesen
		FileInfo fi = new FileInfo(@filePath+"/"+path);
		// A missing or empty file gives null rather than an exception.
		if(!fi.Exists)
			return null;
		
		StreamReader r = File.OpenText(filePath+"/"+path);
		string info = r.ReadToEnd();
		r.Close();
		string data = info;
		if(data.ToString() != string.Empty)
		{
			object result = DeserializeObject(data, t);
			return result;
		}

		return null;
	}
}
