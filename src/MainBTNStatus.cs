/// <summary>
/// 主按钮面板状态: 显示或者滑出隐藏
/// </summary>
public enum MainBTNStatus
{
    Show,
    Hide
}
