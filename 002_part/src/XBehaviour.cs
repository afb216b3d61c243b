using System;
using UnityEngine;
using System.Collections.Generic;

public class XBehaviour
{
    #region Instance Handling

    private static Dictionary<string, Component> cachedInstances = new Dictionary<string, Component>();
    /// <summary>
    /// Keeps one component per type name. A cached component that Unity has destroyed compares
    /// equal to null, so it is looked up again.
    /// </summary>
    public static Component GetSingleInstance<T>()
    {
        string type = typeof(T).ToString();

        if (cachedInstances.ContainsKey(type) && cachedInstances[type] != null)
        {
            return cachedInstances[type];
        }

        UnityEngine.Object instance = UnityEngine.Object.FindObjectOfType(typeof(T));
        if (instance != null)
        {
		    // The component's own GameObject, not another object that shares its name.
		    GameObject gameObject = ((Component)instance).gameObject;
            if (gameObject != null)
            {
                Component component = gameObject.GetComponent(type);
                if (component != null)
                {
                    if (cachedInstances.ContainsKey(type))
                    {
                        cachedInstances[type] = component;
                    }
                    else
                    {
                        cachedInstances.Add(type, component);
                    }

                    return component;
                }
            }
        }

        // If nothing is found, a new GameObject named "#<type> (Single Instance)" hosts the
        // component and is cached.
        GameObject singleInstanceObject = new GameObject("#" + type + " (Single Instance)");
        Component singleInstanceComponent = singleInstanceObject.AddComponent(type.ToString());

        if (cachedInstances.ContainsKey(type))
        {
            cachedInstances[type] = singleInstanceComponent;
        }
        else
        {
            cachedInstances.Add(type, singleInstanceComponent);
        }

        return singleInstanceComponent;
    }

    #endregion
}
