/// <summary>
/// 滑动箭头
/// </summary>
public class Smallarrowbtn : MainbtnsBase
{
}
