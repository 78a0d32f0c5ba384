/// <summary>
/// 技术展示按钮
/// </summary>
public class Techniqueshowbtn : MainbtnsBase
{
}
