using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps its read permission list; the sign-in and share methods have empty bodies.
/// </summary>
public class JFacebook : MonoBehaviour {
    public static JFacebook instance;

    List<string> perms;
    public void Awake()
    {
        instance = this;
    }

    public JFacebook()
    {
        List<string> list = new List<string>();
        list.Add("public_profile");
        list.Add("email");
        list.Add("user_friends");
		perms = list;
	}

    private void InitCallback()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    public void PostMsg()
    {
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
    }

    public void SignIn()
    {
        
    }

    private void ShareCallback()
    {
    }
}
