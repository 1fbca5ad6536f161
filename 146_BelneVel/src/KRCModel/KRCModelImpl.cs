/*
 * Root model object that hands out the application's services and modes. The Language, LogBook,
 * Messages, Persistence and UserText accessors create their service on first use and store it
 * through AddServiceInternal in the table inherited from ModelElementImpl, and after disposal they
 * return null instead. The user mode is loaded from the local-machine registry at construction,
 * and every change is written to the current-user registry and announced to listeners. Office mode
 * and device changes are only raised as events.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using Microsoft.Win32;

using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.Language;
using BelneVel.KRCModel.LogBook;
using BelneVel.KRCModel.Messages;
using BelneVel.KRCModel.Persistence;

namespace BelneVel.KRCModel
{
	public class KRCModelImpl : ModelElementImpl, IKRCModel
	{
		#region Events

		private EventHandler deviceChangedEvent;
		event EventHandler IKRCModel.DeviceChanged
		{
			add { this.deviceChangedEvent += value; }
			remove { this.deviceChangedEvent -= value; }
		}

		private bool officeMode;
		private EventHandler officeModeChangedEvent;
		event EventHandler IKRCModel.OfficeModeChanged
		{
			add { this.officeModeChangedEvent += value; }
			remove { this.officeModeChangedEvent -= value; }
		}

		private EventHandler userModeChangedEvent;
		event EventHandler IKRCModel.UserModeChanged
		{
			add { this.userModeChangedEvent += value; }
			remove { this.userModeChangedEvent -= value; }
		}
		
		#endregion

		/// <summary>
		/// -10 differs from the registry default of 10. Unless the registry holds -10, the first
		/// assignment in InitUserMode therefore counts as a change and is written back and raised.
		/// </summary>
		private short userMode = -10;

        /// <summary>
        /// Passing a null parent makes this the root, so services that child elements add through
        /// AddServiceInternal end up in this object's table.
        /// </summary>
        public KRCModelImpl(ICommands commands) : base(null)
		{
			// This runs before anyone can subscribe, so the UserModeChanged raise during
			// initialisation reaches no handlers.
			InitUserMode();

			// commands must derive from ModelElementImpl or the cast throws. It is reparented to
			// this model before registration so that its own service lookups climb to this table.
			if (commands != null)
			{
				((ModelElementImpl)commands).Parent = this;
				AddServiceInternal(typeof(ICommands), commands);
			}
		}
		
		public ICommands Commands
		{
			get { return GetService(typeof(ICommands)) as ICommands; }
		}

		public ILanguage Language
		{
			get
			{
				if (disposed) 
				{
					return null;
				}

				// GetService walks up the parents. When nothing is registered, a LanguageImpl
				// bound to this model is created and registered, so later calls return that same
				// instance.
				ILanguage language = GetService(typeof(ILanguage)) as ILanguage;
				
				if (language == null)
				{
					language = new LanguageImpl(this);
					AddServiceInternal(typeof(ILanguage), language);
				}
				
				return language;
			}
		}
		
		public ILogBook LogBook
		{
			get
			{
				if (disposed) 
				{
					return null;
				}
                        
				ILogBook logBook = GetService(typeof(ILogBook)) as ILogBook;
				
				if (logBook == null)
				{
					logBook = new LogBookImpl(this);
					AddServiceInternal(typeof(ILogBook), logBook);
				}
				
				return logBook;
			}
		}
		
		public IMessage Messages
		{
			get
			{
				if (disposed) 
				{
					return null;
				}
                        
				IMessage messages = GetService(typeof(IMessage)) as IMessage;
				
				if (messages == null)
				{
					// An existing shared MessageImpl.Instance is reused. Otherwise a new
					// MessageImpl bound to this model is created.
					if (MessageImpl.Instance == null)
						messages = new MessageImpl(this);
					else
						messages = MessageImpl.Instance;
					AddServiceInternal(typeof(IMessage), messages);
				}
				
				return messages;
			}
		}

		public bool OfficeMode
		{
			get { return this.officeMode; }
		}

		public IPersistence Persistence
		{
			get
			{
				if (disposed) 
				{
					return null;
				}

				IPersistence persistence = GetService(typeof(IPersistence)) as IPersistence;
				
				if (persistence == null)
				{
					persistence = new PersistenceImpl(this);
					AddServiceInternal(typeof(IPersistence), persistence);
				}
				
				return persistence;
			}
		}

		public string SystemInstallationPath
		{
			get { return SystemInfo.InstallationPath; }
		}

		public short UserMode
		{
			get
			{
				return userMode;
			}

			set
			{
                if (userMode != value)
				{
					int newMode = value;
					userMode = value;

					// The start value is read from the local-machine hive in InitUserMode, but
					// changes are stored under the current-user hive as an int value.
					RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\UserMode");
					key.SetValue("ActUserMode", newMode);

					if (this.userModeChangedEvent != null)
					{
						// Handlers are called one by one, so an exception in one is traced and the
						// remaining handlers still run.
						foreach (EventHandler handler in this.userModeChangedEvent.GetInvocationList())
						{
							try
							{
								handler(this, EventArgs.Empty);
							}
							catch (Exception ex)
							{
								Trace.TraceError("KRCModelImpl.set_UserMode: Invocation of an user mode changed event handler failed!\n{0}", ex); 
							}
						}
					}
				}
			}
		}

		public IUserText UserText
		{
			get
			{
				if (disposed) 
				{
					return null;
				}

				IUserText userText = GetService(typeof(IUserText)) as IUserText;
				if (userText == null) 
				{
					userText = new UserTextImpl(this);
					AddServiceInternal(typeof(IUserText), userText);
				}
				return userText;
			}
		}

		/// <summary>
		/// Unlike the mode setters, this raises DeviceChanged on every call without checking for a
		/// change, and a throwing handler stops the rest.
		/// </summary>
		public void SetDeviceChanged()
		{
			if (this.deviceChangedEvent != null)
			{
				this.deviceChangedEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Sets the office mode and raises the office mode changed event when it changes.
		/// </summary>
		/// <param name="newMode">The new office mode.</param>
		public void SetOfficeMode(bool newMode)
		{
            // The event is raised only on an actual change, so repeated calls with the same value
            // are silent.
            if (this.officeMode != newMode)
			{
				this.officeMode = newMode;

				if (this.officeModeChangedEvent != null)
				{
					this.officeModeChangedEvent(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Initialize the build in callback invocation mechanism for windows dialog servers.
		/// </summary>
		/// <param name="syi">A syncronisation interface, for delegate marshalling. An
		/// instance of System.Windows.Forms.Control is most likely.</param>
		public void SetSynchronizeInvoke(ISynchronizeInvoke syi)
		{
			// The value is stored in a static field, so it is shared by every model instance.
			// SyncronizeCallback.GetSyncInvoke uses it as the marshaller when a delegate target
			// offers none of its own.
			SyncronizeCallback.syncInvoke = syi;
		}

		#region Implementation of IKRCModel

		/// <summary>
		/// Once the model is disposed, services added here are dropped without notice.
		/// </summary>
		void IKRCModel.AddService(Type serviceType, object sevice)
		{
			if (disposed) 
			{
				return;
			}

			AddServiceInternal(serviceType, sevice);
		}

		string IKRCModel.ExpandMetaPath(string path)
		{
			return SystemInfo.ExpandMetaPath(path);
		}

		#endregion

		/// <summary>
		/// The base disposal disposes the services whose Parent is this model and then clears the
		/// table.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			base.Dispose(disposing);
		}

		private void InitUserMode()
		{
			// If the key or the value is missing, 10 is used. The stored value is unboxed to int,
			// so a registry value of another type makes the cast throw.
			using (RegistryKey regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\LANDALIA BOF\OCX Control's\UserMode"))
			{
				((IKRCModel)this).UserMode = (short)(regKey != null ? (int)regKey.GetValue("UserMode", 10) : 10);
			}
		}
	}
}
