/*
 * Serializable request body with audio format, sample rate, channel count, ids, token, base64
 * speech and length.
 */
using UnityEngine;
using System;
//上传需要的json格式
[Serializable]
public class UploadData
{
    public string format;
    public int rate;
    public int channel;
    public string cuid;
    public string lan;
    public string token;
    public string speech; //base64编码后的字符串
    public int len;
}
