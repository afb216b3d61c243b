using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;

public class XCompression : MonoBehaviour
{
    #region Decompression

    public delegate void CompressionProgress(string currentFile, float currentProgress);
    /// <summary>
    /// Hidden host created on first use, because static methods need a MonoBehaviour to start
    /// coroutines.
    /// </summary>
    private static XCompression instanceBypass = default(XCompression);
    private static XCompression InstanceBypass
    {
        get
        {
            if (instanceBypass != default(XCompression))
            {
                return instanceBypass;
            }
            else
            {
                GameObject gameObject = new GameObject();
                gameObject.hideFlags = HideFlags.HideInHierarchy;

                XCompression singleton = gameObject.AddComponent<XCompression>();
                instanceBypass = singleton;
                return instanceBypass;
            }
        }
    }

    /// <summary>
    /// Returns at once; the work runs as a coroutine on the hidden host.
    /// </summary>
    public static void Decompress(string filePath, string extractPath, bool _override = true, CompressionProgress _delegate = null)
    {
        InstanceBypass.StartCoroutine(InstanceBypass.XCompressionCoroutine(filePath, extractPath, _override, _delegate));
    }

    private System.Collections.IEnumerator XCompressionCoroutine(string filePath, string extractPath, bool _override, CompressionProgress _delegate = null)
    {
		// A missing archive only logs a warning; the delegate is never called.
		if (!XFile.Exists(filePath))
		{
			Debug.LogWarning("'" + filePath + "' does not exists!");
			yield break;
		}
        yield break;
    }

    #endregion
}
