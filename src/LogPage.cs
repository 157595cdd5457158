/*
 * Registers pageId with LogPageManager while the page is enabled and removes it when disabled.
 * Non-positive ids are logged as an error on enable and skipped in both calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogPage : MonoBehaviour
{
	/// <summary>
	/// 界面ID，必须指定为正数。
	/// </summary>
	public int pageId;

	/// <summary>
	/// 界面的中文名称。
	/// </summary>
	public string CN_Name = string.Empty;

	public void OnEnable()
	{
		if (pageId <= 0)
		{
            Debug.LogError(this.name + " 的界面ID设置为非正数，请检查预制体脚本设置");
			return;
		}
		LogPageManager.Instance.Add(pageId);
	}

	public void OnDisable()
	{
		if (pageId <= 0)
			return;
		LogPageManager.Instance.Remove(pageId);
	}
}
