/// <summary>
/// 大厅的体验模式, None 表示还没有选择
/// </summary>
public enum ENV
{
    None,
    FreeAR,
    FreeVR,
    Producttry,
    Enterprise,
    Technique
}
