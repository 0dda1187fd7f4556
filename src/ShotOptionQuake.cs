using UnityEngine;

public class ShotOptionQuake : MonoBehaviour
{
    /// <summary>
    /// Passed straight to GameManager.ShakeCamera.
    /// </summary>
    public int count = 1;     // 흔들릴 횟수
}
