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

        // Entries are unpacked one a frame; the delegate gets each entry's name and the fraction
        // of entries done. An existing file is kept unless _override is set.
        ZipFile zipFile = new ZipFile(filePath);
        try
        {
            long done = 0;
            foreach (ZipEntry entry in zipFile)
            {
                string target = System.IO.Path.Combine(extractPath, entry.Name);
                if (entry.IsDirectory)
                {
                    XDirectory.Create(target);
                }
                else if (_override || !XFile.Exists(target))
                {
                    XDirectory.Create(System.IO.Path.GetDirectoryName(target));
                    using (System.IO.Stream input = zipFile.GetInputStream(entry))
                    using (System.IO.Stream output = System.IO.File.Create(target))
                    {
                        input.CopyTo(output);
                    }
                }
                done++;
                if (_delegate != null) _delegate(entry.Name, (float)done / zipFile.Count);
                yield return null;
            }
        }
        finally
        {
            zipFile.Close();
        }
    }

    #endregion
}
