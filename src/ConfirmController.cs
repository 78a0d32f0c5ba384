/*
 * Tracks which packages this device has confirmed. Start loads the list from a comma-joined
 * PlayerPrefs string. IsConfirm asks ConfirmServer and, on success, appends the name and writes
 * the whole list back. IsLocaConfirm checks only the in-memory list, so Start must run first for
 * saved confirmations to count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 购买/激活确认. 本地记录只在服务器确认成功后写入; 没有其它放行的途径
/// </summary>
public class ConfirmController : NoMonoSingleton<ConfirmController>
{
    private const string prefskey = "confirmedpackages";

    /// <summary>
    /// 等待确认的包名, 确认场景使用
    /// </summary>
    public string curConfirmpackagename = string.Empty;

    /// <summary>
    /// 本地已确认的包
    /// </summary>
    private List<string> confirmedpackages = new List<string>();

    /// <summary>
    /// 读取本地的确认记录
    /// </summary>
    public void Start()
    {
        confirmedpackages.Clear();
        string saved = PlayerPrefs.GetString(prefskey, string.Empty);
        if (!saved.Equals(string.Empty))
        {
            // An empty saved string is skipped because splitting it would add one empty entry.
            confirmedpackages.AddRange(saved.Split(','));
        }
    }

    public bool IsLocaConfirm(string packagename)
    {
        return confirmedpackages.Contains(packagename);
    }

    /// <summary>
    /// 没有绕过确认的途径
    /// </summary>
    public bool IsDetour(string packagename)
    {
        return false;
    }

    /// <summary>
    /// 向确认服务器询问本设备是否已确认该包; 确认成功才写入本地记录
    /// </summary>
    public bool IsConfirm(string packagename)
    {
        bool confirmed = ConfirmServer.IsConfirmed(packagename, DeviceID.GetID());
        if (confirmed)
        {
            // A package confirmed again is appended again, so the saved string can hold repeats.
            // Contains gives the same answer either way.
            confirmedpackages.Add(packagename);
            PlayerPrefs.SetString(prefskey, string.Join(",", confirmedpackages.ToArray()));
            PlayerPrefs.Save();
        }
        return confirmed;
    }
}
