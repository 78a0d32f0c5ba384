/// <summary>
/// AR自由体验按钮
/// </summary>
public class Arfreebtn : MainbtnsBase
{
}
