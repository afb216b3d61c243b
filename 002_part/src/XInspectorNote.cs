using UnityEngine;

public class XInspectorNote : MonoBehaviour
{
    #if UNITY_EDITOR
    [Multiline(15)]
    public string value = default(string);
    public Color color = default(Color);
    #endif
}
