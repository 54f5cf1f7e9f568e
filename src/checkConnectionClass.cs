/*
 * Tests internet access by requesting a Google page over HTTP and, if that errors, over HTTPS. The
 * result goes to the caller's callback. genericSingletonClass keeps a single persistent instance,
 * and internetCheck runs the request as a coroutine on it. The callback therefore fires on a later
 * frame, not during the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Networking;

public class checkConnectionClass : genericSingletonClass<checkConnectionClass>
{
    public void internetCheck(Action<bool> callback)
    {
        StartCoroutine(checkInternetConnection(callback));
    }

    IEnumerator checkInternetConnection(Action<bool> action)
    {
        Debug.Log("check inet");
        WWW www = new WWW("http://www.google.com");
        yield return www;
        // An HTTP error is not final; the HTTPS attempt decides, so false is reported only when
        // both requests fail.
        if (www.error != null)
        {
            Debug.Log("done false");
            StartCoroutine(checkInternetConnectionhttps(action));

        }
        else
        {
            Debug.Log("done true");
            action.Invoke(true);
        }
    }

    IEnumerator checkInternetConnectionhttps(Action<bool> action)
    {
        Debug.Log("check inet https");
        WWW www = new WWW("https://www.google.com");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("done false https");
            action.Invoke(false);
        }
        else
        {
            Debug.Log("done true https");
            action.Invoke(true);
        }
    }


    IEnumerator checkInternetConnection_(Action<bool> action)
    {
        WWW www = new WWW("https://www.google.com/images/branding/googlelogo/1x/googlelogo_color_272x92dp.png");
        yield return www;
        // This variant judges by bytes received rather than the error field: any bytes gives true,
        // none gives false.
        if (www.isDone && www.bytesDownloaded > 0)
        {
            Debug.Log("done true");
            action.Invoke(true);
        }
        if (www.isDone && www.bytesDownloaded == 0)
        {
            Debug.Log("done false");
            action.Invoke(false);

        }
    }
}
