/// <summary>
/// 模型资源管理
/// </summary>
public class ModelManager : ResourcemanagerBase<ModelManager>
{
}
