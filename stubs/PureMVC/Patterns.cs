// Stand-in for the PureMVC framework's Facade, Mediator, Proxy, SimpleCommand and Notification (PureMVC.Patterns).
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null)
        {
            Name = name;
            Body = body;
        }

        public string Name { get; private set; }
        public object Body { get; private set; }
    }

    // As in PureMVC, every facade shares one model (proxies), view (mediators) and controller
    // (commands), so a plain Facade made by Facade.Instance and a subclass see the same registrations.
    public class Facade : IFacade
    {
        protected static volatile IFacade m_instance;
        protected static readonly object m_staticSyncRoot = new object();
        static Facade plain;

        static readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();
        static readonly Dictionary<string, Proxy> proxies = new Dictionary<string, Proxy>();
        static readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();

        public Facade()
        {
            InitializeFacade();
        }

        // A subclass (MainFacade) stores itself in m_instance; until one does, a plain Facade
        // answers without taking that slot, so the subclass's own Instance can still create it.
        public static IFacade Instance
        {
            get
            {
                if (m_instance != null)
                    return m_instance;
                lock (m_staticSyncRoot)
                {
                    if (plain == null)
                        plain = new Facade();
                }
                return plain;
            }
        }

        protected virtual void InitializeFacade()
        {
        }

        public void RegisterCommand(string notificationName, Type commandType)
        {
            commands[notificationName] = commandType;
        }

        // A second mediator with the same name replaces the first.
        public void RegisterMediator(IMediator mediator)
        {
            mediators[mediator.MediatorName] = mediator;
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string mediatorName)
        {
            IMediator mediator;
            mediators.TryGetValue(mediatorName, out mediator);
            return mediator;
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator = RetrieveMediator(mediatorName);
            mediators.Remove(mediatorName);
            return mediator;
        }

        public void RegisterProxy(Proxy proxy)
        {
            proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public Proxy RetrieveProxy(string proxyName)
        {
            Proxy proxy;
            proxies.TryGetValue(proxyName, out proxy);
            return proxy;
        }

        public Proxy RemoveProxy(string proxyName)
        {
            Proxy proxy = RetrieveProxy(proxyName);
            proxies.Remove(proxyName);
            return proxy;
        }

        // Runs a new instance of the command registered for the name, then every mediator that
        // lists the name among its interests.
        public void SendNotification(string notificationName, object body = null)
        {
            INotification note = new Notification(notificationName, body);
            Type commandType;
            if (commands.TryGetValue(notificationName, out commandType))
                ((SimpleCommand)Activator.CreateInstance(commandType)).Execute(note);
            foreach (IMediator mediator in new List<IMediator>(mediators.Values))
            {
                if (mediator.ListNotificationInterests().Contains(notificationName))
                    mediator.HandleNotification(note);
            }
        }
    }

    public class Mediator : IMediator
    {
        public const string NAME = "Mediator";

        public Mediator(string mediatorName, object viewComponent = null)
        {
            MediatorName = mediatorName;
            ViewComponent = viewComponent;
        }

        public string MediatorName { get; protected set; }
        public object ViewComponent { get; set; }
        protected IFacade Facade { get { return PureMVC.Patterns.Facade.Instance; } }

        public void SendNotification(string notificationName, object body = null)
        {
            Facade.SendNotification(notificationName, body);
        }

        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }

        public virtual void OnRegister()
        {
        }
    }

    public class Proxy
    {
        public static string NAME = "Proxy";

        public Proxy(string proxyName, object data = null)
        {
            ProxyName = proxyName;
            Data = data;
        }

        public string ProxyName { get; protected set; }
        public object Data { get; set; }

        public virtual void OnRegister()
        {
        }
    }

    public class SimpleCommand
    {
        public virtual void Execute(INotification notification)
        {
        }
    }
}
