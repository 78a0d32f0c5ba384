/*
 * Subclasses the PureMVC facade. Instance uses a double-checked lock to place a MainFacade in the
 * shared static slot, InitializeFacade maps startcmd to StartCommand, and Start sends startcmd
 * with the MainbtnsPanel singleton as its body.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class MainFacade:Facade{

    public MainFacade()
    {

    }

    public static new IFacade Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (m_staticSyncRoot)
                {
                    if (m_instance == null)
                    {
                        m_instance = new MainFacade();
                    }
                }
            }
            return m_instance;
        }
    }

    protected override void InitializeFacade()
    {
        base.InitializeFacade();

        RegisterCommand(MsgKeys.CommandMsg.startcmd, typeof(StartCommand));
    }

    public void Start() {
        MainbtnsPanel panel = MonoSingleton<MainbtnsPanel>.Instance;
        SendNotification(MsgKeys.CommandMsg.startcmd, panel);
    }
}
