/// <summary>
/// 大厅消息接收者
/// </summary>
public interface LobbyroomIMsg
{
    void OnRecevie(object msg);
}
