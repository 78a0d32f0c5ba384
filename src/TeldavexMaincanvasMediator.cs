/*
 * PureMVC mediator between the canvas and the controller. The constructor points the canvas's
 * delegates at this mediator's handlers, which in turn call the callbacks given to AddBtnListener.
 * As a TeldavexIMsg listener, it shows the showguling button only while the broadcast stage is
 * Single. Clicks before AddBtnListener do nothing.
 */
using System;
using PureMVC.Interfaces;
using PureMVC.Patterns;
public class TeldavexMaincanvasMediator : Mediator,TeldavexIMsg
{
    public new const string NAME = "TeldavexMaincanvasMediator";

    /// <summary>
    /// 单栋建筑的回调
    /// </summary>
    System.Action showgulingbtnDelegate;

    /// <summary>
    /// 点击工艺舍视频后的回调
    /// </summary>
    System.Action gongyishemovieDelegate;

    /// <summary>
    /// The canvas must exist here: a null view would throw when the delegates are assigned.
    /// </summary>
    public TeldavexMaincanvasMediator(TeldavexMaincanvas view) : base(NAME, view)
    {
        view.showgulingbtnDelegate = OnClick_Showguling;
        view.gongyishemovieDelegate = OnClick_gongyishebtn;
    }

    /// <summary>
    /// 获取视图组件
    /// </summary>
    private TeldavexMaincanvas ViewComponent
    {
        get
        {
            // The as-cast yields null if the view is not a TeldavexMaincanvas.
            return base.ViewComponent as TeldavexMaincanvas;
        }
    }

    public void AddBtnListener(System.Action showgulingbtnDelegate, System.Action gongyishemovieDelegate)
    {
        // A later call replaces both callbacks.
        this.showgulingbtnDelegate = showgulingbtnDelegate;
        this.gongyishemovieDelegate = gongyishemovieDelegate;
    }

    void OnClick_gongyishebtn()
    {
        if (gongyishemovieDelegate != null)
        {
            gongyishemovieDelegate();
        }
    }

    void OnClick_Showguling()
    {
        if (showgulingbtnDelegate != null)
        {
            showgulingbtnDelegate();
        }
    }


    public void Playmovie()
    {
        ViewComponent.Playmovie();
    }

    public void Stopmovie()
    {
        ViewComponent.Stopmovie();
    }

    public void OnRecevie()
    {
      
    }

    public void OnRecevie(object o)
    {
        // Bool messages are ignored. Single shows the button, and None or All hides it.
        Type oType = o.GetType();
        if (oType.Equals(typeof(TeldavexController.BuildStage)))
        {
            if (((TeldavexController.BuildStage)o).Equals(TeldavexController.BuildStage.Single))
            {
                Showguling(true);
            }
            else
            {
                Showguling(false);
            }
        }
    }

    public void Showguling(bool beshow)
    {
        ViewComponent.Showguling(beshow);
    }

    public void OnRecevie(object o1, object o2)
    {
        
    }
}
