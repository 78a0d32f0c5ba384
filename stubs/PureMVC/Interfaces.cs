// Stand-in for the PureMVC framework's interfaces (PureMVC.Interfaces), for running the scripts without the package.
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
    }

    public interface IMediator
    {
        string MediatorName { get; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
    }

    public interface IFacade
    {
        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        /// <summary>
        /// Takes the Proxy class where PureMVC's IFacade uses the IProxy interface.
        /// </summary>
        void RegisterProxy(PureMVC.Patterns.Proxy proxy);
        PureMVC.Patterns.Proxy RetrieveProxy(string proxyName);
        PureMVC.Patterns.Proxy RemoveProxy(string proxyName);
        void SendNotification(string notificationName, object body = null);
    }
}
