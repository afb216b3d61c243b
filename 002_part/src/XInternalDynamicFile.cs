using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

#pragma warning disable 0219
#pragma warning disable 0414

public class XInternalDynamicFile
{
    #region Project Internal Variables //Warning: Don't change this region!

    public static readonly List<string> scenes = new List<string>(new string[]{ "Main", "CorpoHumanoMain", "SistemaCirculatorio", "SistemaDigestorio", "SistemaEndocrino", "SistemaEsqueletico", "SistemaExcretor", "SistemaLinfatico", "SistemaMuscular", "SistemaNervoso", "SistemaReprodutor", "SistemaRespiratorio", "SistemaSensorial", "SistemaTegumentario", "Tutorial" });
    public static readonly List<string> tags = new List<string>(new string[]{ "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController", "annotation", "InterfaceHints", "TitleLabel", "Graphic", "interface hints" });
    public static readonly string productName = @"EB: Anatomia Humana";
    public static readonly string displayName = @"EB: Anatomia Humana";
    public static readonly string companyName = @"DradeVo";
    public static readonly string bundleIdentifier = @"";
    public static readonly string bundleVersion = @"1.0";

    #endregion
}

#pragma warning restore 0219
#pragma warning restore 0414
