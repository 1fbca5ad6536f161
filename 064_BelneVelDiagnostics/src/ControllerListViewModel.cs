/*
 * Keeps a collection of per-controller view models of type T in step with two sources: the
 * checked-device list held as the value of the "CheckedControllersContext" context, and the
 * devices an online-device watcher reports as online. Initialize looks up the context and
 * subscribes to its value changes. OnConnected makes sure there is one context subscription, runs
 * a first sync and subscribes to the watcher. OnDisconnecting unhooks all three event sources,
 * disconnects every child view model and empties the collection. A context value change, a change
 * inside the checked list, or a watcher change each leads to InitializeControllers, which always
 * runs on the WPF application dispatcher.
 */
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Collections.ObjectModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Common.ViewModel;
using BelneVel.Contracts.Discovery;
using CmnUiFramework = Syritia.UIFramework;
using BelneVel.Online;

namespace BelneVel.Diagnostics
{
	/// <summary>
	/// T needs a parameterless constructor because InitializeControllers creates one view model for
	/// each checked device that is online, then sets its Site and DeviceInfo.
	/// </summary>
	public abstract class ControllerListViewModel<T> : ViewModelBase
	where T : ViewModelBase, IControllerViewModel, new()
	{
		public delegate void OnOnlineStateChangedHandler();

        private readonly ObservableCollection<T> controllers = new ObservableCollection<T>();
        private readonly NotifyCollectionChangedEventHandler controllersListHandler;
        private ObservableKeyedCollection<string, FullDeviceInfo> controllersList;
	    private IContext controllersContext;
		private IOnlineDevices onlineDevices;
	    private IUIFramework2 uiFramework;
        private ReadOnlyCollection<FullDeviceInfo> onlineControllers;

		protected ControllerListViewModel()
		{
			controllersListHandler = OnControllersListHandler;
		}

		protected IUIFramework2 UiFramework
		{
			// Resolved lazily and cached; the generic GetService throws instead of returning null,
			// so this property never yields null.
			get { return uiFramework ?? ( uiFramework = GetService<IUIFramework2>() ); }
		}

		private IOnlineDevices OnlineDevices
		{
			// Uses the non-generic lookup with an as-cast, so this is null when the service is
			// missing, and every caller checks for that.
			get { return onlineDevices ?? ( onlineDevices = GetService( typeof( IOnlineDevices ) ) as IOnlineDevices ); }
		}
        
        public ObservableCollection<T> Controllers
        {
            get { return controllers; }
        }

        public sealed override void Initialize()
        {
            base.Initialize();

            // If no such context exists, no sync ever happens, because InitializeContextValue
            // returns early on a null context.
            controllersContext = UiFramework.GetContext("CheckedControllersContext");
            if( controllersContext != null )
            {
                controllersContext.ValueChanged += OnContextValueChanged;
            }

            if( OnlineDevices != null )
            {
                // Only a first snapshot; InitializeControllers replaces it with a fresh one on
                // every sync.
                onlineControllers = OnlineDevices.AllDeviceWatcher.GetOnlineDevices();
            }
        }

        protected sealed override void OnDisconnecting()
	    {
            base.OnDisconnecting();

            if (controllers == null)
                return;

            if (controllersList != null)
            {
                controllersList.CollectionChanged -= OnControllersListHandler;
            }
            if( controllersContext != null )
            {
                controllersContext.ValueChanged -= OnContextValueChanged;
            }
	      	if( OnlineDevices != null ) 
	      	{
	      		OnlineDevices.AllDeviceWatcher.DevicesChangedEvent -= OnOnlineDevicesChanged;
	      	}

            // Each child is disconnected before the collection is cleared, so no view model stays
            // connected once it is no longer listed.
            foreach (var controller in Controllers)
            {
                controller.Disconnect();
            }
            Controllers.Clear();
        }

        protected sealed override void OnConnected()
        {
            base.OnConnected();

            if( controllersContext != null )
            {
                // Removing before adding leaves exactly one subscription, even though Initialize
                // already added one and OnConnected can follow a disconnect.
                controllersContext.ValueChanged -= OnContextValueChanged;
                controllersContext.ValueChanged += OnContextValueChanged;
            }

            // Runs the first sync: it picks up the current checked list, hooks it and builds the
            // view models.
            InitializeContextValue();
		  	if( OnlineDevices != null ) 
		  	{
		  		OnlineDevices.AllDeviceWatcher.DevicesChangedEvent += OnOnlineDevicesChanged;
		  	}
        }

		private void OnOnlineDevicesChanged( object sender, DevicesChangedEventArgs e )
		{
			if( controllersList != null )
			{
				// The watcher event may be raised off the UI thread, so the rebuild is posted
				// asynchronously. This happens only once a checked list is known, because
				// InitializeControllers reads controllersList without a null check in its removal
				// loop.
				System.Windows.Application.Current.Dispatcher.BeginInvoke( new OnOnlineStateChangedHandler( InitializeControllers ) );
			}
		}

		private void OnContextValueChanged( object sender, EventArgs e )
		{
			InitializeContextValue();
		}

		private void OnControllersListHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add or remove in the checked list re-reads the context value and rebuilds the
            // controllers.
            InitializeContextValue();
        }

        protected TSservice GetService<TSservice>() where TSservice : class
        {
            var serviceType = typeof(TSservice);
            // Only interface types are accepted. A lookup that returns null, or an object not of
            // that type, ends in ServiceNotFoundException.
            if (!serviceType.IsInterface)
            {
                throw new InvalidOperationException();
            }

            var service = GetService( serviceType ) as TSservice;
            if (service == null)
            {
                throw new ServiceNotFoundException();
            }

            return service;
        }

        private void InitializeContextValue()
        {
            // Called from another thread, it re-enters itself synchronously on the UI thread and
            // returns.
            if( !System.Windows.Application.Current.Dispatcher.CheckAccess() )
            {
                System.Windows.Application.Current.Dispatcher.Invoke( new Action( InitializeContextValue  ) );
                return;
            }

            if (controllersContext == null)
                return;

            // A null value or a value of another type leaves the current list and the view models
            // unchanged.
            var newControllersList = controllersContext.Value as ObservableKeyedCollection<string, FullDeviceInfo>;
            if (newControllersList == null)
                return;

            // Unhooking the old list first stops its changes from triggering syncs. If the same
            // list is set again, the unhook and re-hook keep a single subscription.
            if (controllersList != null)
            {
                controllersList.CollectionChanged -= OnControllersListHandler;
            }

            controllersList = newControllersList;
            controllersList.CollectionChanged += OnControllersListHandler;

            InitializeControllers();
        }
        
        private void InitializeControllers()
        {
            if( !System.Windows.Application.Current.Dispatcher.CheckAccess() )
            {
                System.Windows.Application.Current.Dispatcher.Invoke( new Action( InitializeControllers  ) );
                return;
            }

            // With no online-device service the snapshot is empty, so every existing view model is
            // marked offline and none is added.
            onlineControllers = OnlineDevices != null
                ? OnlineDevices.AllDeviceWatcher.GetOnlineDevices()
                : new ReadOnlyCollection<FullDeviceInfo>( new FullDeviceInfo[0] );
            // Walking backwards lets RemoveAt(index) drop an entry without shifting the entries
            // not yet visited. With three items, removing index 2 leaves indexes 0 and 1 where
            // they were.
            for (int index = Controllers.Count - 1; 0 <= index; --index)
            {
                var controller = Controllers[index];

                // Check if the controller in the controllers view models are not checked in the 3d scene anymore
                // Then remove those controller view models
                var found = controllersList.Contains(controller.DeviceInfo);
                var foundOnline = false;
                foreach( var onlineController in onlineControllers ) 
                {
                	// Online status is matched by Id, while membership in the checked list uses
                	// the collection's own Contains on the DeviceInfo object.
                	if( onlineController.Id == controller.DeviceInfo.Id ) 
                	{
                		foundOnline = true;
                		break;
                	}
                }

                if (!found)
                {
                    controller.Disconnect();
                    Controllers.RemoveAt(index);
                }
                
                if( !foundOnline ) 
                {
                	controller.IsOnline = false;
                }
                else 
                {
                	controller.IsOnline = true;
                }
            }

            // check if the new subscribed services in the 3d models are not in the controllers view model yet.
            // Then add those controller view models
            if( controllersList != null ) 
            {
    	        // View models are added only for checked devices that are also online. A checked
    	        // device that goes offline keeps its existing view model, which is marked IsOnline
    	        // false instead of being removed.
    	        foreach( var controllersListItem in controllersList ) 
                {
                	var isOnline = onlineControllers != null && onlineControllers.Any( controller => controller.Id == controllersListItem.Id );
                	if( isOnline ) 
                	{
    	                var exists = false;
    	                foreach( var controller in Controllers ) 
    	                {
    	                	// Existing view models are matched with == on DeviceInfo, not by Id as
    	                	// in the online check.
    	                	if( controller.DeviceInfo == controllersListItem ) 
    	                	{
    	                		exists = true;
    	                		break;
    	                	}
    	                }
                    
    	                if( !exists )
    	                {
    	                	// Site and DeviceInfo are set before Connect, and the view model is
    	                	// connected before it becomes visible in Controllers.
    	                	var newController = new T
    	                	{
    	                		Site = Site,
								DeviceInfo = controllersListItem
							};
    	                	
    	                	newController.Connect();
							newController.IsOnline = true;
    	                	Controllers.Add(newController);
    	                }
                	}
                }
            }
        }
	}

}
