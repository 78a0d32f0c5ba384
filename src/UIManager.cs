/// <summary>
/// UI资源管理
/// </summary>
public class UIManager : ResourcemanagerBase<UIManager>
{
}
