/// <summary>
/// 消息
/// </summary>
public class MsgKeys
{
    /// <summary>
    /// 命令消息
    /// </summary>
public class  CommandMsg {
        /// <summary>
        /// Registered in MainFacade.InitializeFacade as the trigger for StartCommand.
        /// </summary>
        public const string startcmd = "startcmd";
    }

    /// <summary>
    /// 主要用于Mediator之间
    /// </summary>
    public class MediatorMsg
    {
        /// <summary>
        /// Each value equals its constant name and serves as a PureMVC notification name.
        /// </summary>
        public const string clickfreearbtn = "clickfreearbtn";
        public const string clickvrfreebtn = "clickvrfreebtn";
        public const string clickproducttrybtn = "clickproducttrybtn";
        public const string clickenterprisebtn = "clickenterprisebtn";
        public const string clicktechniquebtn = "clicktechniquebtn";
        public const string clicksmallarrow = "clicksmallarrow";
        /// <summary>
        /// Not among the names MainbtnsPanelMediator lists as interests.
        /// </summary>
        public const string setbottomitem = "setbottomitem";
    }
}
