/*
 * Serializable holder for a recognition reply's error code, message and result strings.
 */
using System;

[Serializable]
public class AcceptanceIdentification
{
    //错误码  0：成功
    public string err_no;
    //错误信息：success
    public string err_msg;
    public string sn;
    //返回识别结果
    public string[] result;
    public string corpus_no;
}
