using System;
using UnityEngine;

public class XApplicationPlatform
{
    public enum Type
    {
        Unknown,
        MacOSX,
        Windows,
        Linux,
        WebPlayer,
        FlashPlayer,
        GoogleNativeClient,
        WebGLPlayer,
        iOS,
        Android,
        BlackBerry,
        WindowsPhone,
        NintendoWii,
        PlayStation3,
        Xbox360,
        WindowsStore,
        MacOSXWidget
    }

    public static XApplicationPlatform.Type platform
    {
        get
        {
            #if UNITY_EDITOR
            UnityEditor.BuildTarget unityPlatform = UnityEditor.EditorUserBuildSettings.activeBuildTarget;

            switch (unityPlatform)
            {
                case UnityEditor.BuildTarget.StandaloneOSXUniversal:
                    return XApplicationPlatform.Type.MacOSX;
                case UnityEditor.BuildTarget.StandaloneWindows:
                case UnityEditor.BuildTarget.StandaloneWindows64:
                    return XApplicationPlatform.Type.Windows;
                case UnityEditor.BuildTarget.StandaloneLinux:
                case UnityEditor.BuildTarget.StandaloneLinux64:
                case UnityEditor.BuildTarget.StandaloneLinuxUniversal:
                    return XApplicationPlatform.Type.Linux;
                case UnityEditor.BuildTarget.WebPlayer:
                case UnityEditor.BuildTarget.WebPlayerStreamed:
                    return XApplicationPlatform.Type.WebPlayer;
                case UnityEditor.BuildTarget.Android:
                    return XApplicationPlatform.Type.Android;
                case UnityEditor.BuildTarget.WebGL:
                    return XApplicationPlatform.Type.WebGLPlayer;
                case UnityEditor.BuildTarget.iOS:
                    return XApplicationPlatform.Type.iOS;
                case UnityEditor.BuildTarget.BlackBerry:
                    return XApplicationPlatform.Type.BlackBerry;
                case UnityEditor.BuildTarget.WP8Player:
                    return XApplicationPlatform.Type.WindowsPhone;
                case UnityEditor.BuildTarget.MetroPlayer:
                    return XApplicationPlatform.Type.WindowsStore;
                case UnityEditor.BuildTarget.NaCl:
                    return XApplicationPlatform.Type.GoogleNativeClient;
            }
            #elif UNITY_WEBGL
            return XApplicationPlatform.Type.WebGLPlayer;
            #elif UNITY_STANDALONE_OSX
            return XApplicationPlatform.Type.MacOSX;
            #elif UNITY_STANDALONE_WIN
            return XApplicationPlatform.Type.Windows;
            #elif UNITY_STANDALONE_LINUX
            return XApplicationPlatform.Type.Linux;
            #elif UNITY_WEBPLAYER
            return XApplicationPlatform.Type.WebPlayer;
            #elif UNITY_IOS
            return XApplicationPlatform.Type.iOS;
            #elif UNITY_ANDROID
            return XApplicationPlatform.Type.Android;
            #elif UNITY_BLACKBERRY
            return XApplicationPlatform.Type.BlackBerry;
            #elif UNITY_NACL
            return XApplicationPlatform.Type.GoogleNativeClient;
            #elif UNITY_FLASH
            return XApplicationPlatform.Type.FlashPlayer;
            #elif UNITY_WP8
            return XApplicationPlatform.Type.WindowsPhone;
            #elif UNITY_METRO
            return XApplicationPlatform.Type.WindowsStore;
            #endif

            return XApplicationPlatform.Type.Unknown;
        }
    }

    public static bool IsPlatform(XApplicationPlatform.Type _platform)
    {
        return platform == _platform;
    }

    public static bool isMacOSX
    {
        get
        {
            return platform == XApplicationPlatform.Type.MacOSX;
        }
    }

    public static bool isWindows
    {
        get
        {
            return platform == XApplicationPlatform.Type.Windows;
        }
    }

    public static bool isLinux
    {
        get 
        {
            return platform == XApplicationPlatform.Type.Linux;
        }
    }

    public static bool isWebPlayer
    {
        get
        {
            return platform == XApplicationPlatform.Type.WebPlayer;
        }
    }

    public static bool isFlashPlayer
    {
        get
        {
            return platform == XApplicationPlatform.Type.FlashPlayer;
        }
    }

    public static bool isGoogleNativeClient
    {
        get
        {
            return platform == XApplicationPlatform.Type.GoogleNativeClient;
        }
    }

    public static bool isWebGLPlayer
    {
        get
        {
            return platform == XApplicationPlatform.Type.WebGLPlayer;
        }
    }

    public static bool isiOS
    {
        get
        {
            return platform == XApplicationPlatform.Type.iOS;
        }
    }

    public static bool isAndroid
    {
        get
        {
            return platform == XApplicationPlatform.Type.Android;
        }
    }

    public static bool isBlackBerry
    {
        get
        {
            return platform == XApplicationPlatform.Type.BlackBerry;
        }
    }

    public static bool isWindowsPhone
    {
        get
        {
            return platform == XApplicationPlatform.Type.WindowsPhone;
        }
    }

    public static bool isNintendoWii
    {
        get
        {
            return platform == XApplicationPlatform.Type.NintendoWii;
        }
    }

    public static bool isPlaystation
    {
        get
        {
            return platform == XApplicationPlatform.Type.PlayStation3;
        }
    }

    public static bool isXbox
    {
        get
        {
            return platform == XApplicationPlatform.Type.Xbox360;
        }
    }

    public static bool isMacOSXWidget
    {
        get
        {
            return platform == XApplicationPlatform.Type.MacOSXWidget;
        }
    }

    public static bool isWindowsStore
    {
        get
        {
            return platform == XApplicationPlatform.Type.WindowsStore;
        }
    }
}
