using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XConnection
{
    #region Connection
    
    public static readonly string fileProtocol = "file:///";

    public enum Mode { None, Persistent }

    public XConnection(string url, Dictionary<string, string> form, Mode mode = Mode.None)
    {
        XCoroutine.Call(XConnectionAsync(url, form, mode));
    }

    public delegate void DataText(string text, string error);
    /// <summary>
    /// Each constructor starts the request at once as a coroutine and keeps no state of its own.
    /// </summary>
    public XConnection(string url, Dictionary<string, string> form, Mode mode = Mode.None, DataText delegateData = null)
    {
        XCoroutine.Call(XConnectionAsync(url, form, mode, delegateData));
    }

    public delegate void DataImage(Texture2D image, string error);
    public XConnection(string url, Dictionary<string, string> form, Mode mode = Mode.None, DataImage delegateData = null)
    {
        XCoroutine.Call(XConnectionAsync(url, form, mode, null, delegateData));
    }

    private System.Collections.IEnumerator XConnectionAsync(string url, Dictionary<string, string> form, Mode mode = Mode.None, DataText delegateText = default(DataText), DataImage delegateImage = default(DataImage))
    {
        WWW www = null;
        // Only a non-empty form produces a POST; a null or empty form sends a plain GET.
        if(form != default(Dictionary<string, string>) && form != null && form.Count > 0)
        {
            www = new WWW(url, form.ToWWWForm(default(WWWForm)));
        }
        else
        {
            www = new WWW(url);
        }

        yield return www;

        // If both delegates are set, only the text delegate is called.
        if (delegateText != default(DataText))
        {
            delegateText(www.text, www.error);
        }
        else if (delegateImage != default(DataImage))
        {
            delegateImage(www.texture, www.error);
        }

        // Persistent mode starts the same request again after every error, with the same
        // delegates, so callbacks fire once per attempt.
        if (mode == Mode.Persistent && !string.IsNullOrEmpty(www.error))
        {
			XCoroutine.Call(XConnectionAsync(url, form, mode, delegateText, delegateImage));
        }
    }

    public class Download
    {
        public delegate void DataDownload(float progress, byte[] bytes, string error);
        public Download(string url, Mode mode = Mode.None, bool saveFile = false, string saveFilePath = "", DataDownload deletateDownload = default(DataDownload))
        {
            XCoroutine.Call(XConnectionDownloadAsync(url, mode, saveFile, saveFilePath, deletateDownload));
        }

        private System.Collections.IEnumerator XConnectionDownloadAsync(string url, Mode mode = Mode.None, bool saveFile = false, string saveFilePath = "", DataDownload deletateDownload = default(DataDownload))
        {
            // Backslashes become slashes so that Windows-style paths work as URLs.
            url = url.Replace(@"\", "/");
            WWW download = new WWW(url);
    
            // Stops early on an error. Progress callbacks pass null bytes and an empty error.
            while (!download.isDone && eXtendsString.IsEmpty(download.error))
            {
                yield return null;
                if (deletateDownload != default(DataDownload)) deletateDownload(download.progress, null, string.Empty);
            }

            string error = download.error;

            if (saveFile && eXtendsString.IsEmpty(error))
            {
                if (eXtendsString.IsEmpty(saveFilePath))
                {
                    // Without a path, the file is saved under the URL's file name in the current
                    // directory, e.g. ".../data/b.zip" becomes "<current>\b.zip".
                    saveFilePath = XEnvironment.currentDirectory + "\\" + XPath.GetFileName(url, XPath.FileType.WithExtension);
                }

                string saveFileDirectory = XPath.GetDirectory(saveFilePath);
                if (!XDirectory.Exists(saveFileDirectory))
                {
                    XDirectory.Create(saveFileDirectory);
                }
                
                try
				{
					XFile.WriteAllBytes(saveFilePath, download.bytes);
				}
				catch
				{
					// A write failure becomes the reported error, so the bytes are not passed to
					// the callback.
					error = "Error Writing bytes to file path: " + saveFilePath;
				}
            }
            byte[] downloadBytes = null;

            if (eXtendsString.IsEmpty(error))
            {
                downloadBytes = download.bytes;
            }

            // The final callback always reports progress 1.0, even when there is an error.
            if (deletateDownload != default(DataDownload)) deletateDownload(1.0f, downloadBytes, error);
            // A retry depends only on the download error; a failed file write does not retry.
            if (mode == Mode.Persistent && !eXtendsString.IsEmpty(download.error))
            {
                XCoroutine.Call(XConnectionDownloadAsync(url, mode, saveFile, saveFilePath, deletateDownload));
            }
        }
    }
    #endregion

    public static bool hasConnection
    {
        get
        {
            // Reports only whether a network is reachable, not whether any server answers.
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
