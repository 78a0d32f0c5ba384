/*
 * Extracts a zip archive into a folder through SharpZipLib's FastZip with no file filter; any
 * exception is logged with the archive path and turned into a false result instead of being
 * thrown.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// 压缩包处理
/// </summary>
public class ZipHelper
{
    /// <summary>
    /// 解压到dir, 压缩包缺失或者损坏时返回false
    /// </summary>
    public static bool UnpackFiles(string zipfile, string dir)
    {
        try
        {
            new FastZip().ExtractZip(zipfile, dir, null);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("解压失败:" + zipfile + " " + e.Message);
            return false;
        }
    }
}
