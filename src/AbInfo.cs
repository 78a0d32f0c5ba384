using UnityEngine;

/// <summary>
/// Assetbundle配置信息类.
/// </summary>
public class AbInfo
{
    /// <summary>
    /// ab包名称
    /// </summary>
    public string name = string.Empty;

    /// <summary>
    /// ab包服务器地址.
    /// </summary>
    public string server;

    /// <summary>
    /// ab包服务器版本文件地址.
    /// </summary>
    public string serverversionpath;

    /// <summary>
    /// ab包服务器介绍地址.
    /// </summary>
    public string serverintroducepath;

    /// <summary>
    /// ab包服务器介绍版本文件地址.
    /// </summary>
    public string serverintroduceversionpath;

    /// <summary>
    /// AB包本地地址.
    /// </summary>
    public string localpath;

    /// <summary>
    /// ab包本地版本文件地址.
    /// </summary>
    public string localversionpath;

    /// <summary>
    /// ab包本地介绍地址.
    /// </summary>
    public string localintroducepath;

    /// <summary>
    /// ab包本地介绍版本文件地址.
    /// </summary>
    public string localintroduceversionpath;

    /// <summary>
    /// AB包平台.
    /// </summary>
    public RuntimePlatform platform = RuntimePlatform.WindowsEditor;
}
