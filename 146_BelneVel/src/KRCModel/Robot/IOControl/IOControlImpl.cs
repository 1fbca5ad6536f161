/*
 * Drives a robot controller's I/O system through one COM service object that is created on first
 * use and kept for the instance's lifetime. Every call goes through that object, and any
 * COMException is replaced by the exception ComError.Handling returns, given the same object as
 * its error interface. Reinitialisation takes two steps: PrepareReinit returns a handle that
 * Reinit passes back for the reload, and Reload chains both.
 */
namespace BelneVel.KRCModel.Robot.IOControl
{
	using System;
	using System.Runtime.InteropServices;

	using BelneVel.KRCModel.Robot.Variables;
	using KRCServices = PrimaryInterOp.Cross3Krc;

	/// <summary>
	/// The I/O system of a robot's controller: reinitialisation (prepare, then reload with the handle), driver
	/// restarts, serial logging and snapshots through the controller's I/O service.
	/// </summary>
	public class IOControlImpl : ModelElementImpl, IIOControl
	{
		private readonly IKRLVariables variables;
		/// <summary>
		/// Created on first access through SyncIo and never set back to null.
		/// </summary>
		private KRCServices.ICKSyncIo3 syncIo;
		/// <summary>
		/// Last value set through the property, not read back from the controller, so it starts as
		/// false.
		/// </summary>
		private bool serialLoggingState;

		public IOControlImpl(RobotImpl robot, IKRLVariables variables) : base(robot)
		{
			this.variables = variables;
		}

#pragma warning disable 0618
		public event DriverStateChangedEventHandler DriverStateChanged;
		public event DriverUsedChangedEventHandler DriverUsedChanged;
#pragma warning restore 0618
		public event EventHandler<EventArgs> ReinitCompleted;
		public event EventHandler<EventArgs> ReinitStarted;
		public event EventHandler SerialLoggingStateChanged;
		public event EventHandler<DataListChangedEventArgs> RaiseDataListChanged;
		public event EventHandler<DiscoveryStateChangedEventArgs> DiscoverySignalStateChanged;

		/// <summary>
		/// Not reported by a KR C4: no driver.
		/// </summary>
		public bool[] DriverState
		{
			// A new empty array on each read, never null.
			get { return new bool[0]; }
		}

		/// <summary>
		/// Not reported by a KR C4: no driver.
		/// </summary>
		public bool[] DriverUsed
		{
			get { return new bool[0]; }
		}

		public bool SerialLoggingState
		{
			get { return this.serialLoggingState; }
			set
			{
				// The command is sent even when the value is unchanged; the event fires only on a
				// real change.
				this.Control(KRCServices.EKIOControl.eIOControlSerialLogging, 0, value ? 1 : 0);
				if (this.serialLoggingState != value)
				{
					this.serialLoggingState = value;
					EventHandler handler = this.SerialLoggingStateChanged;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					}
				}
			}
		}

		private KRCServices.ICKSyncIo3 SyncIo
		{
			get
			{
				if (this.syncIo == null)
				{
					KRCServices.KrcServiceFactory factory = new KRCServices.KrcServiceFactory();
					this.syncIo = (KRCServices.ICKSyncIo3)factory.GetService("WBC_KrcLib.SyncIo", "IOControlImpl");
				}
				return this.syncIo;
			}
		}

		public string PrepareReinit()
		{
			try
			{
				return this.SyncIo.PrepareIOSys();
			}
			catch (COMException ex)
			{
				// The 'as' cast passes null when the service does not offer the error interface.
				throw ComError.Handling(this.SyncIo as KRCServices.IKSyncError, ex);
			}
		}

		public void Reinit(string handle)
		{
			// ReinitStarted fires before the reload, and the finally block raises ReinitCompleted
			// even when the reload throws, so listeners always see both.
			this.Raise(this.ReinitStarted);
			try
			{
				this.SyncIo.ReloadIOSys(handle);
			}
			catch (COMException ex)
			{
				throw ComError.Handling(this.SyncIo as KRCServices.IKSyncError, ex);
			}
			finally
			{
				this.Raise(this.ReinitCompleted);
			}
		}

		public void Reload()
		{
			// Prepare runs first; its handle is the only link between the two steps.
			this.Reinit(this.PrepareReinit());
		}

		public void ReconfigMotionDriver()
		{
			this.Control(KRCServices.EKIOControl.eIOControlReconfigMotionDriver, 0, 0);
		}

		public void Restart(int driver)
		{
			// Only the restart passes a bus number; the other commands send 0 for both values.
			this.Control(KRCServices.EKIOControl.eIOControlRestart, driver, 0);
		}

		public void SerialReset()
		{
			this.Control(KRCServices.EKIOControl.eIOControlSerialReset, 0, 0);
		}

		public void SnapShot()
		{
			this.Control(KRCServices.EKIOControl.eIOControlSnapShot, 0, 0);
		}

		/// <summary>
		/// All IoControl commands pass through here so they share the same COM error translation.
		/// </summary>
		private void Control(KRCServices.EKIOControl control, int bus, int parameter)
		{
			try
			{
				this.SyncIo.IoControl(control, bus, parameter);
			}
			catch (COMException ex)
			{
				throw ComError.Handling(this.SyncIo as KRCServices.IKSyncError, ex);
			}
		}

		private void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
