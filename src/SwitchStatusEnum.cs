using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 内置WebView的switch状态枚举
/// </summary>
public enum SwitchStatusEnum
{
	OpenStatus = 0,
	
	CloseStatus = 1,
}
