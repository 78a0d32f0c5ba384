/// <summary>
/// 产品体验按钮
/// </summary>
public class Producttrybtn : MainbtnsBase
{
}
