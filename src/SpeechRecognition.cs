/*
 * A coroutine fetches an access token using client credentials, then posts the audio as base64
 * inside JSON. On success it passes the first result string to each registered listener that still
 * exists. If any step fails, it logs an error and ends without notifying anyone. The request
 * declares 8000 Hz mono WAV, so the bytes passed in need to match that format.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 百度语音识别(REST API)：先取token，再上传WAV，识别成功后把结果交给每个监听者
/// </summary>
public class SpeechRecognition : MonoSingleton<SpeechRecognition>
{
    private const string tokenurl = "https://openapi.baidu.com/oauth/2.0/token?grant_type=client_credentials&client_id={0}&client_secret={1}";
    private const string serverurl = "http://vop.baidu.com/server_api";

    List<Action<string>> listeners = new List<Action<string>>();

    public void AddRecognitionlistener(Action<string> listener)
    {
        // Drops listeners whose target is a destroyed Unity object before adding the new one.
        // Unity's overloaded == makes a destroyed object compare equal to null.
        listeners.RemoveAll(old => old.Target is UnityEngine.Object && (UnityEngine.Object)old.Target == null);
        listeners.Add(listener);
    }

    public IEnumerator RecognitionWords(byte[] data)
    {
        // id和secret来自环境变量BAIDU_CLIENT_ID / BAIDU_CLIENT_SECRET
        WWW tokenwww = new WWW(string.Format(tokenurl, Environment.GetEnvironmentVariable("BAIDU_CLIENT_ID"), Environment.GetEnvironmentVariable("BAIDU_CLIENT_SECRET")));
        yield return tokenwww;
        if (!string.IsNullOrEmpty(tokenwww.error))
        {
            MyHelper.Instance.MyDebugLog("获取token失败:" + tokenwww.error, MyHelper.MsgType.error);
            yield break;
        }
        BaiDuTokenData token = JsonUtility.FromJson<BaiDuTokenData>(tokenwww.text);

        UploadData upload = new UploadData();
        upload.format = "wav";
        upload.rate = 8000;
        upload.channel = 1;
        upload.cuid = DeviceID.GetID();
        upload.lan = "zh";
        upload.token = token.access_token;
        upload.speech = Convert.ToBase64String(data);
        // len is the raw byte count; base64 makes the speech string about a third longer.
        upload.len = data.Length;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";
        WWW www = new WWW(serverurl, Encoding.UTF8.GetBytes(JsonUtility.ToJson(upload)), headers);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            MyHelper.Instance.MyDebugLog("识别请求失败:" + www.error, MyHelper.MsgType.error);
            yield break;
        }
        AcceptanceIdentification result = JsonUtility.FromJson<AcceptanceIdentification>(www.text);
        // err_no is compared as a string, and only "0" counts as success.
        if (!result.err_no.Equals("0"))
        {
            MyHelper.Instance.MyDebugLog("识别失败:" + result.err_msg, MyHelper.MsgType.error);
            yield break;
        }
        foreach (Action<string> listener in listeners)
        {
            // 已销毁的模型不再收到结果
            if (listener.Target is UnityEngine.Object && (UnityEngine.Object)listener.Target == null)
            {
                continue;
            }
            // Only the first candidate in result is delivered.
            listener(result.result[0]);
        }
    }
}
