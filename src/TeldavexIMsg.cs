/// <summary>
/// TeldavexController通过AddMsggo登记、SendMsg通知的消息接收者
/// </summary>
public interface TeldavexIMsg
{
    /// <summary>
    /// Implementers must provide all three overloads, taking zero, one or two arguments.
    /// </summary>
    void OnRecevie();

    void OnRecevie(object o);

    void OnRecevie(object o1, object o2);
}
