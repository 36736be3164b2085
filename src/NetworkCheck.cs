/*
 * Keeps one persistent component that reports connectivity. isNetwork trusts Unity's reachability
 * flag when it reports a carrier or local-area link. When the flag reports no link, it starts a
 * web request whose outcome is stored in bNetworkOk for later calls. getNetwork returns the
 * reachability value's name as text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkCheck : MonoBehaviour {
    static NetworkCheck instance;
    bool bNetworkOk;


    /// <summary>
    /// The first instance to wake is kept and survives scene loads. A later duplicate destroys only
    /// its own component, not its game object.
    /// </summary>
    void Awake() {
        if (instance != null && instance != this) {
            Destroy(this);
        } else {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public static NetworkCheck getInstance {
        get {
            return instance;
        }
    }

    

    public bool isNetwork() {

        NetworkReachability kResult = Application.internetReachability;


        switch (kResult) {
            case NetworkReachability.NotReachable:
                // Check runs as a coroutine and finishes later, so the value read here is the one
                // stored by an earlier Check. Before any check completes, bNetworkOk is false.
                StartCoroutine(Check());
                if (bNetworkOk) {
                    return true;
                } else {
                    return false;
                }
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            default:
                return false;
        }
    }

    public string getNetwork() {
        return Application.internetReachability.ToString();
    }

    IEnumerator Check() {
        UnityWebRequest webRequest = UnityWebRequest.Get("https://www.studyapp.example");

        yield return webRequest.SendWebRequest();

        // Network error
        if (webRequest.error == null) {
            bNetworkOk = true;
        } else {
            bNetworkOk = false;
        }
    }
}
