using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class XBrowser : MonoBehaviour
{
    #region Handling

    public static void ExternalCall(string method, params object[] args) 
    {
        Application.ExternalCall(method, args);
    }

    public static string ExternalReturn(string method)
    {
        string returnData = string.Empty;
        #if UNITY_WEBPLAYER
        returnData = Convert.ToString(Application.ExternalEval("return " + method));
        #endif

        return returnData;
    }

    public static void ExternalEval(string script) 
    {
        Application.ExternalEval(script);
    }

    #endregion

    #region Methods

    void Awake()
    {
    }

    public static void Alert(string message)
    {
        XBrowser.ExternalCall("alert", message);
    }

    public static void Redirect(string url)
    {
        XBrowser.ExternalEval("window.location.href = '" + url + "';");
    }

    #endregion
}
