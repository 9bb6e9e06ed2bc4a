/*
 * Signs the local user in to the platform's social service five seconds after start and only logs
 * whether authentication succeeded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class JGameServices : MonoBehaviour
{
    void Start()
    {
        // Invoke looks the method up by name, so renaming OnSignIn breaks this delayed call.
        Invoke("OnSignIn", 5);
    }

    public void OnSignIn()
    {
        Social.localUser.Authenticate(delegate (bool success)
        {
            if (success)
            {
                UnityEngine.Debug.Log("You've successfully logged in");
            }
            else
            {
                UnityEngine.Debug.Log("Login failed for some reason");
            }

        });
    }
    void Update()
    {

    }
 }
