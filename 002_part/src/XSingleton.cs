/*
 * Returns one shared component per type, cached in a static dictionary keyed by
 * typeof(T).ToString(). Get checks the cache first, then, if find is true, an existing scene
 * object. Otherwise it creates a GameObject and adds the component by name. Created objects
 * survive scene loads only when destroyed is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class XSingleton : MonoBehaviour {
	static private Dictionary<string, UnityEngine.Object> singles = new Dictionary<string, UnityEngine.Object>();

	public static UnityEngine.Object Get<T>(bool find = false, bool destroyed = true, int channel = 1) {
		string nameObj = typeof(T).ToString();
		UnityEngine.Object _obj = null;
		
		foreach(KeyValuePair<string, UnityEngine.Object> data in singles) {
			if(data.Key == nameObj) {
				_obj = data.Value;
				break;
			}
		}
		if(_obj != null) {
			return _obj;
		}
		
		if(find) {
			UnityEngine.Object findObj = UnityEngine.Object.FindObjectOfType(typeof(T));
			if(findObj != null) {
				// The found object gets a name built from its instance ID so that GameObject.Find
				// can locate its GameObject; that name is replaced again once the component is
				// cached.
				findObj.name = "Code: index[\"" + findObj.name + "\"] = " + findObj.GetInstanceID() + ";";
				
				GameObject mainObject = GameObject.Find(findObj.name);
				UnityEngine.Object retval = mainObject.GetComponent(nameObj);
				if(retval != null) {
					mainObject.name = "Singleton: " + nameObj;
					singles[nameObj] = retval;
				}
				return retval;
			}
		}

		GameObject objeto = new GameObject("Instantiate: " + nameObj);
		if(objeto != null) {
			UnityEngine.Object instance = objeto.AddComponent(nameObj);
			if(instance != null) {
				objeto.name = "Singleton: " + nameObj;
				if(!destroyed) {
					UnityEngine.Object.DontDestroyOnLoad(objeto);
				}
				singles[nameObj] = instance;
				return instance;
			}
		}
		return null;
	}
}
