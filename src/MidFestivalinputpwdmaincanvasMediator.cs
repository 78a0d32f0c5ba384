/*
 * PureMVC mediator between the passphrase-entry canvas and the code that drives it. OnRegister
 * points the canvas's delegate fields at private handlers, and each handler invokes the matching
 * callback stored by RegisterViewevent, skipping it when null. The handlers read those fields only
 * when an event fires, so RegisterViewevent may be called before or after registration. The Show
 * and Set methods pass straight through to the canvas.
 */
using UnityEngine;

using UnityEngine.Events;
using PureMVC.Patterns;


public class MidFestivalinputpwdmaincanvasMediator : Mediator
{
    /// <summary>
    /// Registration key; the download helper retrieves this mediator from the facade by this name.
    /// </summary>
    public new const string NAME = "MidFestivalinputpwdmaincanvasMediator";

    private UnityAction     inputpwdbtndelegate;
    private UnityAction     okdelegate;
    private UnityAction     closedelegate;
    private UnityAction     backdelegate;

    private UnityAction<string>     inputenddelegate;       // 输入结束回调

    public MidFestivalinputpwdmaincanvasMediator(MidFestivalinputpwdmaincanvas canvas): base(NAME, canvas)
    { 

    }
    

    MidFestivalinputpwdmaincanvas View
    {
        // Null when the registered view component is not a MidFestivalinputpwdmaincanvas.
        get  {   return ViewComponent as MidFestivalinputpwdmaincanvas;   }
    }
    
    /// <summary>
    /// Routes the view's events into this mediator; the view binds back in its Start, after this.
    /// </summary>
    public override void OnRegister()
    {
        View.inputpwdbtndelegate   =    InputpwdbtnEvent;
        View.inputenddelegate      =    GetInputboxstr;
        View.okdelegate            =    OKbtnEvent;
        View.closedelegate         =    ClosebtnEvent;
        View.backdelegate          =    OnClick_Backbtn;
    }

    /// <summary>
    /// Receives the text the field held when editing ended and passes it on unchanged.
    /// </summary>
    private  void   GetInputboxstr(string str)
    {
        if(inputenddelegate != null)
        {
            inputenddelegate(str);
        }
    }

    private void    InputpwdbtnEvent()
    {
        // 点击输入口令按钮回调
        if(inputpwdbtndelegate != null)
        {
            inputpwdbtndelegate();
        }
    }

    private void   OKbtnEvent()
    {
        // 点击确认按钮回调
        if(okdelegate != null)
        {
            okdelegate();
        }
    }

    private void   ClosebtnEvent()
    {
        // 点击关闭按钮回调
        if(closedelegate != null)
        {
            closedelegate();
        }
    }

   /// <summary>
   /// Public, so other code can run the back callback without the button.
   /// </summary>
   public void    OnClick_Backbtn()
   {
        // 点击回退按钮回调
        if(backdelegate != null)
        {
            backdelegate();
        }
      
   }

    /// <summary>
    /// Replaces all five callbacks at once; passing null for any argument turns that event into a
    /// no-op.
    /// </summary>
    public   void   RegisterViewevent(UnityAction inputpwdbtndelegate, UnityAction okdelegate, UnityAction closedelegate, UnityAction  backdelegate, UnityAction<string> inputenddelegate)
    {
        this.inputpwdbtndelegate   =   inputpwdbtndelegate;
        this.okdelegate            =   okdelegate;
        this.closedelegate         =   closedelegate;
        this.backdelegate          =   backdelegate;
        this.inputenddelegate      =   inputenddelegate;
    }

    /// <summary>
    /// 输入口令文本框显示与关闭
    /// </summary>
    /// <param name="enable"></param>
    public  void   Showinputboxpanel(bool enable)
    {
        View.Showinputboxpanel(enable);
    }

    /// <summary>
    /// 下载进度显示与关闭
    /// </summary>
    /// <param name="enable"></param>
    public  void   Showdownloadpanel(bool enable)
    {
        View.Showdownloadpanel(enable);
    }

    /// <summary>
    /// 设置输入框显示字符，匹配Lost模式
    /// </summary>
    /// <param name="str"></param>
    public  void   Setinputboxstr(string str)
    {
        View.Setinputboxstr(str);
    }
}
