/*
 * Backs the event logger window. While logging, it listens to eleven FDT container events and
 * appends one AEvent-derived entry per notification to Events, which the window lists.
 * StartLoggingCommand and StopLoggingCommand attach and detach the same eleven handlers, and each
 * is executable only in the opposite logging state. Each handler first moves to the UI thread
 * through the application's synchronizer, because the bound collection has to be changed on the
 * thread that owns the view. FdtContainerEvents separately offers every public container event for
 * switching one by one through FdtContainerEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;
using BelneVel.Common.ResourceAccess;
using BelneVel.RuntimeTools.Common;
using BelneVel.RuntimeTools.FdtContainerEventLogger;
using BelneVel.RuntimeTools.FdtContainerEventLogger.Events;
using BelneVel.AFApplicationCore;
namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	public class FdtContainerEventLoggerViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Created on the first read of Resources and reused afterwards.
		/// </summary>
		private IIndexedResourceAccessor resources;
		private readonly ISyritiaFdtContainer fdtContainer;
		private AEvent selectedEvent;
		private RelayCommand clearEventsCommand;
		private bool isLogging;
		private RelayCommand startLoggingCommand;
		private List<FdtContainerEvent> fdtContainerEvents;
		private RelayCommand stopLoggingCommand;
		public IIndexedResourceAccessor Resources
		{
			get
			{
				if (resources == null)
				{
					resources = new FrameworkResourceAccessor("RuntimeTools");
				}
				return resources;
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The handlers below append to it only on the UI thread, and ClearEventsCommand empties
		/// it. New entries go at the end, so the list is in arrival order.
		/// </summary>
		public ObservableCollection<AEvent> Events { get; set; }
		protected void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
		public FdtContainerEventLoggerViewModel(ISyritiaFdtContainer fdtContainer)
		{
			Events = new ObservableCollection<AEvent>();
			this.fdtContainer = fdtContainer;
		}
		/// <summary>
		/// Every handler here follows this pattern. On a worker thread, Invoke calls this method
		/// again on the UI thread with the same arguments and waits for it, and only that second
		/// call adds the entry.
		/// </summary>
		private void fdtContainer_ProjectNodeNameChanged(object sender, ProjectNodeNameChangedEventsArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectNodeNameChangedEventsArgs>(fdtContainer_ProjectNodeNameChanged), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ProjectNodeNameChangedEvent(sender, e));
			}
		}
		/// <summary>
		/// The delegate given to Invoke has to match this method's signature, which is why it is an
		/// EventHandler&lt;TopologyChangedEventArgs&gt;.
		/// </summary>
		private void fdtContainer_TopologyChanged(object sender, TopologyChangedEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<TopologyChangedEventArgs>(fdtContainer_TopologyChanged), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new TopologyChangedEvent(sender, e));
			}
		}
		/// <summary>
		/// The container raises this event with three plain arguments instead of a sender and args.
		/// The marshalled call therefore uses GetProcessImageOperationFinishedDelegate with a
		/// three-element array in parameter order.
		/// </summary>
		private void fdtContainer_OnGetProcessImageOperationFinishedEvent(string senderSystemTag, bool success, IFdtFaProcessImage processImage)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new GetProcessImageOperationFinishedDelegate(fdtContainer_OnGetProcessImageOperationFinishedEvent), new object[3] { senderSystemTag, success, processImage });
			}
			else
			{
				Events.Add(new GetProcessImageOperationFinishedEvent(senderSystemTag, success, processImage));
			}
		}
		/// <summary>
		/// Same as the handler above but with two arguments, the sender tag and the parameter
		/// enumerator, marshalled through ProcessImageChangedDelegate.
		/// </summary>
		private void fdtContainer_OnProcessImageChangedEvent(string senderSystemTag, IEnumerator parameterId)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new ProcessImageChangedDelegate(fdtContainer_OnProcessImageChangedEvent), new object[2] { senderSystemTag, parameterId });
			}
			else
			{
				Events.Add(new ProcessImageChangedEvent(senderSystemTag, parameterId));
			}
		}
		/// <summary>
		/// The new entry reads the sender as a DTM proxy to fill in its path and properties.
		/// </summary>
		private void fdtContainer_ParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ParameterChangedEventArgs>(fdtContainer_ParameterChanged), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ParameterChangedEvent(sender, e));
			}
		}
		/// <summary>
		/// The entry selected in the view; PropertyChanged fires only when a different entry is
		/// set.
		/// </summary>
		public AEvent SelectedEvent
		{
			get
			{
				return selectedEvent;
			}
			set
			{
				if (selectedEvent != value)
				{
					selectedEvent = value;
					OnPropertyChanged("SelectedEvent");
				}
			}
		}
		/// <summary>
		/// Created on the first read and reused, so the view always binds the same instance, which
		/// is always executable.
		/// </summary>
		public ICommand ClearEventsCommand
		{
			get
			{
				if (clearEventsCommand == null)
				{
					clearEventsCommand = new RelayCommand(delegate
					{
						ClearEvents();
					});
				}
				return clearEventsCommand;
			}
		}
		/// <summary>
		/// Clears only the logged entries; the subscriptions stay, so logging goes on.
		/// </summary>
		private void ClearEvents()
		{
			Events.Clear();
		}
		/// <summary>
		/// The setter is private, so only StartLogging and StopLogging change the value, and both
		/// commands' executability checks read it.
		/// </summary>
		public bool IsLogging
		{
			get
			{
				return isLogging;
			}
			private set
			{
				if (isLogging != value)
				{
					isLogging = value;
					OnPropertyChanged("IsLogging");
				}
			}
		}
		/// <summary>
		/// Executable only while not logging. Running StartLogging twice would attach every handler
		/// twice and log each notification twice.
		/// </summary>
		public ICommand StartLoggingCommand
		{
			get
			{
				if (startLoggingCommand == null)
				{
					startLoggingCommand = new RelayCommand(delegate
					{
						StartLogging();
					}, (object param) => !IsLogging);
				}
				return startLoggingCommand;
			}
		}
		/// <summary>
		/// Has to stay in step with StopLogging: each event subscribed here is unsubscribed there
		/// with the same method, and matching method-group delegates is what lets the removal
		/// succeed.
		/// </summary>
		private void StartLogging()
		{
			fdtContainer.ParameterChanged += fdtContainer_ParameterChanged;
			fdtContainer.OnProcessImageChangedEvent += fdtContainer_OnProcessImageChangedEvent;
			fdtContainer.OnGetProcessImageOperationFinishedEvent += fdtContainer_OnGetProcessImageOperationFinishedEvent;
			fdtContainer.TopologyChanged += fdtContainer_TopologyChanged;
			fdtContainer.ProjectNodeNameChanged += fdtContainer_ProjectNodeNameChanged;
			fdtContainer.ProjectClosing += fdtContainer_ProjectClosing;
			fdtContainer.ProjectClosed += fdtContainer_ProjectClosed;
			fdtContainer.ProjectLoading += fdtContainer_ProjectLoading;
			fdtContainer.ProjectLoaded += fdtContainer_ProjectLoaded;
			fdtContainer.ProjectCreating += fdtContainer_ProjectCreating;
			fdtContainer.ProjectCreated += fdtContainer_ProjectCreated;
			IsLogging = true;
		}
		/// <summary>
		/// The project lifecycle handlers from here on use the same marshal-then-add pattern, each
		/// creating its matching entry type.
		/// </summary>
		private void fdtContainer_ProjectClosing(object sender, ProjectClosingEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectClosingEventArgs>(fdtContainer_ProjectClosing), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ProjectClosingEvent(sender, e));
			}
		}
		private void fdtContainer_ProjectCreating(object sender, ProjectCreatingEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectCreatingEventArgs>(fdtContainer_ProjectCreating), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ProjectCreatingEvent(sender, e));
			}
		}
		private void fdtContainer_ProjectCreated(object sender, ProjectCreatedEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectCreatedEventArgs>(fdtContainer_ProjectCreated), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ProjectCreatedEvent(sender, e));
			}
		}
		private void fdtContainer_ProjectLoaded(object sender, ProjectLoadedEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectLoadedEventArgs>(fdtContainer_ProjectLoaded), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ProjectLoadedEvent(sender, e));
			}
		}
		private void fdtContainer_ProjectLoading(object sender, ProjectLoadingEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectLoadingEventArgs>(fdtContainer_ProjectLoading), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ProjectLoadingEvent(sender, e));
			}
		}
		private void fdtContainer_ProjectClosed(object sender, ProjectClosedEventArgs e)
		{
			if (TheApplication.SynchronizeInvoke.InvokeRequired)
			{
				TheApplication.SynchronizeInvoke.Invoke(new EventHandler<ProjectClosedEventArgs>(fdtContainer_ProjectClosed), new object[2] { sender, e });
			}
			else
			{
				Events.Add(new ProjectClosedEvent(sender, e));
			}
		}
		/// <summary>
		/// Built once, on the first read. Each public instance event of the container's runtime
		/// type is wrapped for switching on its own, and the list is sorted by name with
		/// string.CompareTo, which is culture-aware. These wrappers subscribe apart from
		/// StartLogging.
		/// </summary>
		public List<FdtContainerEvent> FdtContainerEvents
		{
			get
			{
				if (fdtContainerEvents == null)
				{
					fdtContainerEvents = new List<FdtContainerEvent>();
					EventInfo[] events = fdtContainer.GetType().GetEvents(BindingFlags.Instance | BindingFlags.Public);
					foreach (EventInfo eventInfo in events)
					{
						fdtContainerEvents.Add(new FdtContainerEvent(fdtContainer, eventInfo));
					}
					fdtContainerEvents.Sort((FdtContainerEvent x, FdtContainerEvent y) => x.Name.CompareTo(y.Name));
				}
				return fdtContainerEvents;
			}
		}
		/// <summary>
		/// Executable only while logging, the reverse of StartLoggingCommand's check.
		/// </summary>
		public ICommand StopLoggingCommand
		{
			get
			{
				if (stopLoggingCommand == null)
				{
					stopLoggingCommand = new RelayCommand(delegate
					{
						StopLogging();
					}, (object param) => IsLogging);
				}
				return stopLoggingCommand;
			}
		}
		/// <summary>
		/// Removes exactly the handlers that StartLogging added; entries already in Events stay
		/// until they are cleared.
		/// </summary>
		private void StopLogging()
		{
			fdtContainer.ParameterChanged -= fdtContainer_ParameterChanged;
			fdtContainer.OnProcessImageChangedEvent -= fdtContainer_OnProcessImageChangedEvent;
			fdtContainer.OnGetProcessImageOperationFinishedEvent -= fdtContainer_OnGetProcessImageOperationFinishedEvent;
			fdtContainer.TopologyChanged -= fdtContainer_TopologyChanged;
			fdtContainer.ProjectNodeNameChanged -= fdtContainer_ProjectNodeNameChanged;
			fdtContainer.ProjectClosing -= fdtContainer_ProjectClosing;
			fdtContainer.ProjectClosed -= fdtContainer_ProjectClosed;
			fdtContainer.ProjectLoading -= fdtContainer_ProjectLoading;
			fdtContainer.ProjectLoaded -= fdtContainer_ProjectLoaded;
			fdtContainer.ProjectCreating -= fdtContainer_ProjectCreating;
			fdtContainer.ProjectCreated -= fdtContainer_ProjectCreated;
			IsLogging = false;
		}
	}
}
