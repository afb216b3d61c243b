/*
 * Loads, writes and deletes save states as XML files through XmlManipulator.
 */
using UnityEngine;

public class SaveStateManipulator : MonoBehaviour {
	
	public static SaveState LoadSaveState(string path) 
	{
		XmlManipulator manipulator = new XmlManipulator();
		string[] pathSplit = path.Split(new char[] { '/' });
		// The part after the last '/' is the file name without ".xml" and the rest is the folder,
		// so "saves/s1" opens "saves//s1.xml". The result is null if that file is missing or
		// empty.
		SaveState loadedData = (SaveState)manipulator.LoadXML(typeof(SaveState), pathSplit[pathSplit.Length - 1], path.Remove(path.LastIndexOf(pathSplit[pathSplit.Length - 1])));
		if (loadedData != null)
		{
			return loadedData;
		} 
		return null;
		
	}
	
	public static void PersistSaveState(string path, string fileName, SaveState saveState)
	{		
		XmlManipulator manipulator = new XmlManipulator();
		
		// Creates the folder if needed and replaces any existing fileName.xml in it.
		manipulator.CreateXML(saveState, fileName, path);
		
	}
	
	/// <summary>
	/// Give the path without ".xml", as for LoadSaveState. A missing file is left alone.
	/// </summary>
	public static void TrashSaveState(string fileName)
	{
		if(XFile.Exists(fileName + ".xml"))
			XFile.Delete(fileName + ".xml");
	}
}
