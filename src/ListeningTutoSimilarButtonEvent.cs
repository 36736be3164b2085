/*
 * Forwards a click to OnSimilarButtonReceive, passing the parent object as the chosen button;
 * nothing happens if no Root object exists.
 */
using UnityEngine;

/// <summary>
/// SimilarButtonEvent
/// </summary>
public class ListeningTutoSimilarButtonEvent : MonoBehaviour
{
    private void OnClick()
    {
        GameObject Root = GameObject.Find("Root");
        if (Root != null)
        {
            Root.GetComponent<ListeningTutoManager>().OnSimilarButtonReceive(transform.parent.gameObject);
        }
    }
}
