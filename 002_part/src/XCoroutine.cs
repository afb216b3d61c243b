using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XCoroutine
{
    #region Handling

    private static MonoBehaviour InternalGET = default(MonoBehaviour);
    private class Host : MonoBehaviour { }
    public static Coroutine Call(IEnumerator routine)
    {
        return GET.StartCoroutine(routine);
    }

    /// <summary>
    /// Created on first use as one hidden host kept across scene loads, so coroutines started here
    /// survive a scene change.
    /// </summary>
    private static MonoBehaviour GET
    {
        get
        {
            if (InternalGET != default(UnityEngine.MonoBehaviour)) return InternalGET;

            GameObject coroutineObject = new GameObject();
            coroutineObject.hideFlags = HideFlags.HideInHierarchy;
            MonoBehaviour instance = coroutineObject.AddComponent<Host>();
            UnityEngine.Object.DontDestroyOnLoad(instance);
            InternalGET = instance;

            return InternalGET;
        }
    }
    #endregion

    #region Frame Handling
    public static Coroutine WaitForFrames(int count = 1)
    {
        return XCoroutine.Call(WaitForFramesAsync(count));
    }

    private static IEnumerator WaitForFramesAsync(int count)
    {
        // Zero or a negative count ends at once without waiting a frame.
        if (count <= 0) yield break;
        for (int i = 0; i < count; i++)
        {
            yield return null;
        }
    }
    #endregion

    #region Scene

    public static Coroutine WaitForSceneLoad(string scene = "")
    {
        return XCoroutine.Call(WaitForSceneLoadAsync(scene));
    }

    private static IEnumerator WaitForSceneLoadAsync(string scene)
    {
        // With no scene name, waits until the current scene name changes to anything else.
        if(eXtendsString.IsEmpty(scene))
        {
            string currentName = XScene.current;
            while (currentName == XScene.current)
            {
                yield return null;
            }
        }
        else
        {
            while (XScene.current != scene)
            {
                yield return null;
            }
        }
    }

    #endregion

    #region Connection Control

    public static Coroutine WaitForInternetConnection(float timeOut = 600, string checkURL = "http://google.com")
    {
        return XCoroutine.Call(WaitForInternetConnectionAsync(timeOut, checkURL));
    }

    private static IEnumerator WaitForInternetConnectionAsync(float timeOut, string checkURL)
    {
        // The timeout adds up over all attempts, using scaled Time.deltaTime.
        float currentTimeOut = 0;
        bool error = true;
        while (error)
        {
            WWW pingConnection = new WWW(checkURL);

            if (timeOut > 0)
            {
                while (!pingConnection.isDone)
                {
                    currentTimeOut += Time.deltaTime;
                    yield return null;
                }

                // Checked only after a ping finishes. Once the total reaches timeOut, the wait
                // ends even if there is still no connection.
                if (currentTimeOut >= timeOut) yield break;
            }
            else
            {
                // A timeOut of zero or less waits on each ping with no time limit.
                yield return pingConnection;
            }
            // Any error starts another ping right away.
            error = !eXtendsString.IsEmpty(pingConnection.error);
            pingConnection.Dispose();
        }
    }
    #endregion

    #region WaitForSeconds

    /// <summary>
    /// Returns a Coroutine, so callers can wait on it: yield return XCoroutine.WaitForSeconds(2).
    /// </summary>
    public static Coroutine WaitForSeconds(float seconds = 1)
    {
        return XCoroutine.Call(WaitForSecondsAsync(seconds));
    }

    private static IEnumerator WaitForSecondsAsync(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }
    #endregion

    #region FixedUpdate Handling
    public static Coroutine WaitForFixedUpdates(int count = 1)
    {
        return XCoroutine.Call(WaitForFixedUpdatesAsync(count));
    }

    private static IEnumerator WaitForFixedUpdatesAsync(int count)
    {
        if (count <= 0) yield break;
        for (int i = 0; i < count; i++)
        {
            // Resumes after each physics step, not each rendered frame.
            yield return new WaitForFixedUpdate();
        }
    }
    #endregion
}
