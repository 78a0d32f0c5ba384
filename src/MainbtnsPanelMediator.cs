/*
 * Mediator for the main button bar. OnRegister points the panel's button delegates at methods that
 * send a click notification with MainController as body. HandleNotification maps the five mode
 * notifications to MainController.SetEnv and toggles the bar's slide state for the arrow.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class MainbtnsPanelMediator : Mediator, IMediator
{

    public new const string NAME = "MainbtnsPanelMediator";

    public MainbtnsPanel View { get { return ViewComponent as MainbtnsPanel; } }
    public MainbtnsPanelMediator(MainbtnsPanel view) : base(NAME, view)
    {

    }

    /// <summary>
    /// Must run before MainbtnsPanel.Start, which copies these delegates into the buttons.
    /// </summary>
    public override void OnRegister()
    {
        Debug.Log("MainbtnsPanelMediator:OnRegister");
        View.arfreebtnDelegate = OnClick_arfree;
        View.vrfreebtnDelegate= OnClick_vrfree;
        View.producttryDelegate = OnClick_producttry;
        View.enterpriseDelegate = OnClick_Enterprise;
        View.techniqueshowDelegate= OnClick_technique;
        View.smallarrowDelegate = OnClick_smallarrow;
    }

    /// <summary>
    /// Only these six names reach HandleNotification; a new click notification must be added here
    /// as well.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notifications = new List<string>();
        notifications.Add(MsgKeys.MediatorMsg.clickfreearbtn);
        notifications.Add(MsgKeys.MediatorMsg.clickvrfreebtn);
        notifications.Add(MsgKeys.MediatorMsg.clickproducttrybtn);
        notifications.Add(MsgKeys.MediatorMsg.clickenterprisebtn);
        notifications.Add(MsgKeys.MediatorMsg.clicktechniquebtn);
        notifications.Add(MsgKeys.MediatorMsg.clicksmallarrow);

        return notifications;
    }

    public override void HandleNotification(INotification notification)
    {
        // Every click method below sends the MainController singleton as body, which this cast
        // relies on.
        MainController controller = notification.Body as MainController;
        switch (notification.Name)
        {
            case MsgKeys.MediatorMsg.clickfreearbtn:
                controller.SetEnv(ENV.FreeAR);
                break;
            case MsgKeys.MediatorMsg.clickproducttrybtn:
                controller.SetEnv(ENV.Producttry);
                break;
            case MsgKeys.MediatorMsg.clicktechniquebtn:
                controller.SetEnv(ENV.Technique);
                break;
            case MsgKeys.MediatorMsg.clickenterprisebtn:
                controller.SetEnv(ENV.Enterprise);
                break;
            case MsgKeys.MediatorMsg.clickvrfreebtn:
                controller.SetEnv(ENV.FreeVR);
                break;
            case MsgKeys.MediatorMsg.clicksmallarrow:
                MainbtnsDataProxy mainbtndataproxy = Facade.RetrieveProxy(MainbtnsDataProxy.NAME) as MainbtnsDataProxy;
                MainBTNStatus curstatus = mainbtndataproxy.GetMainBtnStatus();
                MainBTNStatus nextstatus = curstatus;
                // Flips the stored status, so each arrow click alternates between Hide and Show;
                // the panel ignores the click while a slide is running.
                if (curstatus.Equals(MainBTNStatus.Hide))
                {
                    nextstatus = MainBTNStatus.Show;
                }
                else
                {
                    nextstatus = MainBTNStatus.Hide;
                }
                View.SetMainBtnPanelAction(nextstatus);
                break;
        }
    }

    private void OnClick_arfree()
    {
        SendNotification(MsgKeys.MediatorMsg.clickfreearbtn, MonoSingleton<MainController>.Instance);
    }
    private void OnClick_vrfree()
    {
        SendNotification(MsgKeys.MediatorMsg.clickvrfreebtn, MonoSingleton<MainController>.Instance);
    }
    private void OnClick_producttry() {
        SendNotification(MsgKeys.MediatorMsg.clickproducttrybtn, MonoSingleton<MainController>.Instance);
    }
    private void OnClick_Enterprise() {
        SendNotification(MsgKeys.MediatorMsg.clickenterprisebtn, MonoSingleton<MainController>.Instance);
    }
    private void OnClick_technique() {
        SendNotification(MsgKeys.MediatorMsg.clicktechniquebtn, MonoSingleton<MainController>.Instance);
    }
    private void OnClick_smallarrow() {
        SendNotification(MsgKeys.MediatorMsg.clicksmallarrow, MonoSingleton<MainController>.Instance);
    }

    public void ShowView(bool beshow) {
        // Shows or hides the whole panel GameObject, including its buttons.
        View.gameObject.SetActive(beshow);
    }
}
