/*
 * Passes a click on an answer button, with its IsCorrect flag, to SpeedVocaTutorial on the object
 * tagged SpeedVocaRoot, if one exists.
 */
using UnityEngine;

// 선택버튼 OnClick 이벤트
public class SpeedVocaSelectEventTuto : MonoBehaviour
{
    // 정답여부
    public bool IsCorrect;

    // 루트
    private GameObject _root;

    // OnClick
    private void OnClick()
    {
        _root = GameObject.FindGameObjectWithTag("SpeedVocaRoot");

        if (_root != null)
        {
            _root.GetComponent<SpeedVocaTutorial>().OnSelectButtonEvent(IsCorrect);
        }
    }
}
