/// <summary>
/// VR自由体验按钮
/// </summary>
public class Vrfreebtn : MainbtnsBase
{
}
