/*
 * Wraps the Facebook SDK: Awake stores the shared instance and starts SDK initialization, SignIn
 * logs in with the permission list the constructor builds, and PostMsg shares a link. Each SDK
 * callback only writes its outcome to the log, so callers get no result back.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in with its read permission list, and sharing; each callback logs its outcome.
/// </summary>
public class JFacebook : MonoBehaviour {
    public static JFacebook instance;

    /// <summary>
    /// Filled in the constructor, so it is ready before Awake or any SignIn call.
    /// </summary>
    List<string> perms;
    public void Awake()
    {
        instance = this;
        // Nothing waits on InitCallback, so SignIn or PostMsg can be called before initialization
        // finishes.
        FB.Init(InitCallback, OnHideUnity);
    }

    public JFacebook()
    {
        perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");
	}

    private void InitCallback()
    {
        Debug.Log(FB.IsInitialized ? "Facebook initialised" : "Facebook failed to initialise");
    }

    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Facebook: game shown " + isGameShown);
    }

    public void PostMsg()
    {
        FB.ShareLink(ShareCallback);
    }

    public bool isAlreadyConnected()
    {
        // Returns true whether or not a session exists.
        return true;
    }

    public void SignOut()
    {
    }

    private void AuthCallback()
    {
        Debug.Log(FB.IsLoggedIn ? "Facebook login succeeded" : "Facebook login failed");
    }

    public void SignIn()
    {
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    private void ShareCallback()
    {
        Debug.Log(FB.Shared ? "Shared on Facebook" : "Facebook share failed");
    }
}
