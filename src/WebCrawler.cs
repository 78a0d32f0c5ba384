using System;
using UnityEngine;

/// <summary>
/// 网络查询类
/// </summary>
public class WebCrawler
{
    /// <summary>
    /// 执行查询
    /// </summary>
    /// <param name="network_state_action">网络回调方法</param>
    public void Execute(Action<bool> network_state_action)
    {
        // This only reports whether a network is available, not whether a server answers.
        var flag = Application.internetReachability != NetworkReachability.NotReachable;

        network_state_action?.Invoke(flag);
    }
}
