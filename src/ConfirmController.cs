using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 购买/激活确认. 本地记录只在服务器确认成功后写入; 没有其它放行的途径
/// </summary>
public class ConfirmController : NoMonoSingleton<ConfirmController>
{
    private const string confirmurl = "http://www.appserver.example/web/appab/ralsario/confirm/";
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
    /// 正在进行的服务器确认
    /// </summary>
    private Dictionary<string, WWW> requests = new Dictionary<string, WWW>();

    /// <summary>
    /// 读取本地的确认记录
    /// </summary>
    public void Start()
    {
        confirmedpackages.Clear();
        string saved = PlayerPrefs.GetString(prefskey, string.Empty);
        if (!saved.Equals(string.Empty))
        {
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
    /// 向服务器询问本设备是否已确认该包. 第一次调用发出请求, 之后的调用读取结果;
    /// 未答复或者拒绝都返回false. 确认成功才写入本地记录.
    /// </summary>
    public bool IsConfirm(string packagename)
    {
        WWW www;
        if (!requests.TryGetValue(packagename, out www))
        {
            www = new WWW(confirmurl + packagename + "/" + DeviceID.GetID() + ".txt");
            requests.Add(packagename, www);
        }
        if (!www.isDone)
        {
            return false;
        }
        requests.Remove(packagename);
        bool confirmed = string.IsNullOrEmpty(www.error) && www.text.Trim().Equals("confirmed");
        if (confirmed)
        {
            confirmedpackages.Add(packagename);
            PlayerPrefs.SetString(prefskey, string.Join(",", confirmedpackages.ToArray()));
            PlayerPrefs.Save();
        }
        return confirmed;
    }
}
