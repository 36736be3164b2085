/*
 * Rotates the foreground by -15 degrees about its z axis every speed seconds to spin a loading
 * indicator; speed is read once, in Start.
 */
using UnityEngine;

/// <summary>
/// 로딩바 이펙트
/// </summary>
public class Indicator : MonoBehaviour
{
    public GameObject foreGround;    
    public float speed = 0.05f;

    private void Start()
    {
        InvokeRepeating("StartIndicator", 0, speed);
    }

    private void StartIndicator()
    {
        foreGround.transform.Rotate(Vector3.forward * -15);
    }
}
