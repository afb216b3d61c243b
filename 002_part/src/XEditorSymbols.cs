using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

#if UNITY_EDITOR
[InitializeOnLoad]
#endif
public static class XEditorSymbols
{
    #if UNITY_EDITOR

    static XEditorSymbols()
    {
    }

    #endif

    public static bool IsDefined(string symbol, bool allGroups = false)
    {
        bool result = false;
        #if UNITY_EDITOR
        result = IsDefined(symbol, BuildTargetGroup.Unknown, allGroups);
        #endif

        return result;
    }

    #if UNITY_EDITOR
    public static bool IsDefined(string symbol, BuildTargetGroup group, bool allGroups = false)
    {
        return false;
    }
    #endif

    public static void Define(string symbol, bool allGroups = false)
    {
        #if UNITY_EDITOR
        Define(symbol, BuildTargetGroup.Unknown, allGroups);
        #endif
    }

    #if UNITY_EDITOR
    public static void Define(string symbol, BuildTargetGroup group, bool allGroups = false)
    {

    }
    #endif

    public static void Undefine(string symbol, bool allGroups = false)
    {
        #if UNITY_EDITOR
        Undefine(symbol, BuildTargetGroup.Unknown, allGroups);
        #endif
    }

    #if UNITY_EDITOR
    public static void Undefine(string symbol, BuildTargetGroup group, bool allGroups = false)
    {

    }
    #endif
}
