/*
 * Serializable record of an access token, its session values, scope and integer lifetime.
 */
using System;
//获取到第一次进行正是识别之前需要的token
[Serializable]
public class BaiDuTokenData
{
    public string access_token;
    public string session_key;
    public string scope;
    public string refresh_token;
    public string session_secret;
    public int expires_in;
}
