/*
 * Forwards a button click, together with whether this button holds the correct choice, to the
 * manager on the object tagged SpeedVocaRoot.
 */
using UnityEngine;

public class SpeedVocaSelectEvent : MonoBehaviour 
{
    public bool IsCorrect;
    
    private GameObject _root;

    void OnClick()
    {
        _root = GameObject.FindGameObjectWithTag("SpeedVocaRoot");
        
        if (_root != null)
        {
            _root.GetComponent<SpeedVocaManager>().OnSelectButtonEvent(IsCorrect);
        }
    }
}
