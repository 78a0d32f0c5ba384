/// <summary>
/// Regex-based string checks: CheckIsUrlFormat passes a URL pattern to CheckIsFormat, which returns
/// false for null or whitespace-only input and otherwise reports whether the pattern matches
/// anywhere in the string.
/// </summary>
public class Utility
{
    //判断输入的字符串是否是一个合法的Url地址
    public static bool CheckIsUrlFormat(string strValue)
    {
        // The pattern has no anchors and the scheme is optional, so "x a.b y" matches through
        // "a.b".
        return CheckIsFormat(@"(http://)?([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?", strValue);
    }

    /// <summary>
    /// 检查指定的字符串是否符合特定的格式
    /// </summary>
    /// <param name="strRegex">格式</param>
    /// <param name="strValue">待检查的字符串</param>
    /// <returns></returns>
    public static bool CheckIsFormat(string strRegex, string strValue)
    {
        if (strValue != null && strValue.Trim() != string.Empty)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(strRegex);
            return reg.IsMatch(strValue);
        }
        else
        {
            return false;
        }
    }
}
