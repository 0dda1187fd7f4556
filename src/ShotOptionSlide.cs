using UnityEngine;

/// <summary>
/// 샷 미끄러짐 옵션
/// </summary>
public class ShotOptionSlide : ShotOptionBase
{
	public float delayTime;		        // 시작 딜레이
	public float distance = 0.2f;      // 이동할 거리 보통 0.2
	public float time = 0.2f;		    // 이동에 걸리는 시간
}
