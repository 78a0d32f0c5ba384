/// <summary>
/// 企业定制按钮
/// </summary>
public class Enterprisebtn : MainbtnsBase
{
}
