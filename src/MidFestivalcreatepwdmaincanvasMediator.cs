/*
 * Relays the create-passphrase canvas's five events to public actions, and passes two display
 * calls back to the canvas. OnRegister, which PureMVC calls when the mediator is registered,
 * points each canvas delegate at a private handler. Each handler checks its matching action when
 * it fires and does nothing if that action is null, so an event with no action set is ignored.
 * ShowInputbox and Lockpreviewbtn go straight to the view. They depend on the canvas's Start
 * having already found its child controls.
 */
using UnityEngine;

using UnityEngine.Events;
using PureMVC.Patterns;


/// <summary>
/// Connects the create canvas to the controller, which sets the actions after registration.
/// </summary>
public class MidFestivalcreatepwdmaincanvasMediator : Mediator
{
    /// <summary>
    /// 'new' hides the base Mediator's NAME, and this string is the key the mediator is registered
    /// and retrieved under.
    /// </summary>
    public new const string NAME = "MidFestivalcreatepwdmaincanvasMediator";

    public UnityAction     uploadbtnAction;
    public UnityAction     writepreviewbtnAction;
    public UnityAction     soundrecoringclickdown;
    public UnityAction     soundrecoringclickup;

    public UnityAction<string>     inputonEndedit;         // 输入结束回调

    public MidFestivalcreatepwdmaincanvasMediator(MidFestivalcreatepwdmaincanvas canvas): base(NAME, canvas)
    {

    }

    MidFestivalcreatepwdmaincanvas View
    {
        get  {   return ViewComponent as MidFestivalcreatepwdmaincanvas;   }
    }

    /// <summary>
    /// The view's events read the actions when they fire, so they may be set after this.
    /// </summary>
    public override void OnRegister()
    {
        View.uploaddelegate        =    UploadbtnEvent;
        View.previewdelegate       =    WritepreviewbtnEvent;
        View.recorddowndelegate    =    RecorddownEvent;
        View.recordupdelegate      =    RecordupEvent;
        View.inputenddelegate      =    InputendEvent;
    }

    private void    UploadbtnEvent()
    {
        if(uploadbtnAction != null)
        {
            uploadbtnAction();
        }
    }

    private void    WritepreviewbtnEvent()
    {
        if(writepreviewbtnAction != null)
        {
            writepreviewbtnAction();
        }
    }

    private void    RecorddownEvent()
    {
        if(soundrecoringclickdown != null)
        {
            soundrecoringclickdown();
        }
    }

    private void    RecordupEvent()
    {
        if(soundrecoringclickup != null)
        {
            soundrecoringclickup();
        }
    }

    private void    InputendEvent(string str)
    {
        if(inputonEndedit != null)
        {
            inputonEndedit(str);
        }
    }

    /// <summary>
    /// 输入文本框显示与关闭
    /// </summary>
    public  void   ShowInputbox(bool enable)
    {
        View.ShowInputbox(enable);
    }

    /// <summary>
    /// 预览按钮锁定显示
    /// </summary>
    public  void   Lockpreviewbtn(bool islock)
    {
        View.Lockpreviewbtn(islock);
    }
}
