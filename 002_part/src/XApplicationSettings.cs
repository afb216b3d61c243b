using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class XApplicationSettings
{
    #region Info

    public static string productName
    {
        get
        {
            return XInternalDynamicFile.productName.ToUTF8();
        }
        
        #if UNITY_EDITOR
        set
        {
            PlayerSettings.productName = value;
        }
        #endif
    }

    public static string displayName
    {
        get
        {
            return XInternalDynamicFile.displayName.ToUTF8();
        }

        #if UNITY_EDITOR
        set
        {
            PlayerSettings.productName = value;
            PlayerSettings.bundleVersion = XInternalDynamicFile.bundleVersion;
        }
        #endif
    }

    public static string companyName
    {
        get
        {
            return XInternalDynamicFile.companyName.ToUTF8();
        }

        #if UNITY_EDITOR
        set
        {
            PlayerSettings.companyName = value;
        }
        #endif
    }

    public static string bundleIdentifier
    {
        get
        {
            return XInternalDynamicFile.bundleIdentifier.ToUTF8();
        }

        #if UNITY_EDITOR
        set
        {
            PlayerSettings.bundleIdentifier = value;
        }
        #endif
    }

    public static string bundleVersion
    {
        get
        {
            return XInternalDynamicFile.bundleVersion.ToUTF8();
        }

        #if UNITY_EDITOR
        set
        {
            PlayerSettings.bundleVersion = value;
        }
        #endif
    }

    #endregion
}
