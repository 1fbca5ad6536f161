using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Syritia.Fdt.Container;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.PortSniffer;
using BelneVel.Diagnostics.LogViewer;
using BelneVel.Diagnostics.PcapDump;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.OnlineServicesFacade;
using Control = System.Windows.Forms.Control;
using UserControl = System.Windows.Controls.UserControl;

namespace BelneVel.Diagnostics.ImportExport
{
	/// <summary>
	/// Filter for capture and import of network traffic
	/// </summary>
	public class PcapDumpImportFilter : IImportExportFilter
	{
		/// <summary>
		/// ViewModel for capturing network traffic
		/// </summary>
		internal PcapDumpViewModel SnifferModel;

		/// <summary>
		/// Number of pages shown in this wizard
		/// </summary>
		private readonly int pageCount;

		/// <summary>
		/// WPF user controls (view parts of the MVVM pattern)
		/// </summary>
		private readonly ElementHost[] pages;

		private readonly IDeviceController activeController;
		private readonly IUIFramework2 uiFramework;
		private readonly UserControl[] views;

		/// <summary>
		/// The error message to be displayed if needed
		/// </summary>
		internal string ErrorMessage = string.Empty;

		/// <summary>
		/// The currently activated controls
		/// </summary>
		private Control currentPage;

		/// <summary>
		/// The number of the current page
		/// </summary>
		internal int CurrentPageNumber;

		/// <summary>
		/// Private member of sniffer service proxy
		/// </summary>
		private readonly PortSnifferFacade snifferFacade;

		/// <summary>
		/// Function to invoke errormessage in errorpage.
		/// </summary>
		/// <param name="s">message to display</param>
		private delegate void ErrorMessageHandler(string s);


		/// <summary>
		/// Sets up the UI, creates all UserControls (view part) and the ViewModel
		/// </summary>
		/// <param name="uiFramework">Application framework</param>
		/// <param name="activeController">Active IoController</param>
		/// <param name="snifferFacade">Service proxy facade</param>
		/// <exception cref="ArgumentException"><paramref name="uiFramework"/> is null</exception>
		public PcapDumpImportFilter(IUIFramework2 uiFramework, IDeviceController activeController, PortSnifferFacade snifferFacade)
		{
			if (uiFramework == null)
				throw new ArgumentException("uiFramework");

			this.uiFramework = uiFramework;
			// The error page must stay last in this array, because DisplayErrorPage writes the
			// message into views.Last() and shows pages.Last().
			views = new UserControl[] { new ImportPage1View(), new ImportPage2View(), new ImportPage3View(), new SuccessPage(), new ErrorPage(GetErrorText(ReturnCode.ErrorOccurred)) };

			pages = new ElementHost[views.Length];

			pageCount = pages.Count();

			for (var i = 0; i < pageCount; i++)
				pages[i] = CreateElementHost(views[i]);


			CurrentPageNumber = 0;
			// When the controller or facade is missing, both fields stay null and the wizard goes
			// straight to the error page. NextPage then stops early because ErrorMessage is no
			// longer empty.
			if (activeController == null || activeController.BaseAddress == null || activeController.Identifier == null || snifferFacade == null)
			{
				DisplayErrorPage(GetErrorText(ReturnCode.IpAddressNotValid));
			}
			else
			{
				this.activeController = activeController;
				this.snifferFacade = snifferFacade;
			}
		}


		#region Implementation of IImportExportFilter

		/// <summary>
		/// Gets the count of pages of this wizard.
		/// </summary>
		/// <returns>Number of pages shown in this wizard</returns>
		public int PageCount => pageCount;

		/// <summary>
		/// Displayed title of the page
		/// </summary>
		public string Caption => "CaptureImport_Displayname";

		/// <summary>
		/// Not used; 
		/// </summary>
		public object[] Parameters { get; set; }

		/// <summary>
		/// Gets the format name.
		/// </summary>
		public string FormatName => "BelneVel.Diagnostics.CaptureNetworktraffic";

		/// <summary>
		/// Gets a value indicating, if the wizard can go to the previous page.
		/// </summary>
		public bool CanDoPrevious
		{
			get
			{
				// Page 0 and the error page (number equal to pageCount) fall to the default and
				// never allow going back.
				switch (CurrentPageNumber)
				{
					case 1:
						return false;
					case 2:
						return !SnifferModel.IsRecording;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the wizard can continue to the next page.
		/// </summary>
		public bool CanDoNext
		{
			get
			{
				// Before page 1 creates the view model, the wizard can always go forward.
				if (SnifferModel == null)
					return true;

				switch (CurrentPageNumber)
				{
					case 1:
						return !SnifferModel.MacAddressInvalid;

					case 2:
						// Leaving the recording page needs a recording that was started at least
						// once and is now stopped.
						return !SnifferModel.IsRecording && SnifferModel.StartetOnce;

					case 3:
						return SnifferModel.SaveDir != string.Empty;

					default:
						// Page numbers are one ahead of array indexes, so with 5 pages this allows
						// Next only while the number is below 4.
						return CurrentPageNumber < pageCount - 1;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the wizard can finish.
		/// If true, the wizard can close at the next step without further confirmation.
		/// Otherwise, the wizard finishes only after a confirmation dialog.
		/// </summary>
		public bool CanDoFinish => CurrentPageNumber >= pageCount - 1;

		/// <summary>
		/// Gets a value indicating whether this is the last page of the wizard.
		/// </summary>
		public bool IsLastPage => CurrentPageNumber >= pageCount - 1;

		/// <summary>
		/// Gets currently displayed page or null, if the wizard has no pages.
		/// </summary>
		public Control CurrentPage
		{
			get
			{
				return currentPage;
			}
			set
			{
				if (currentPage == value)
					return;

				currentPage = value;

				FireStateChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the server has finished sending all data, or raised an error or was halted
		/// </summary>
		public bool IsFinished => CurrentPageNumber >= pageCount - 1;

		/// <summary>
		/// Switches the forward to the next page.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Whatever error occours, it has to be displayed on the Page")]
		public void NextPage()
		{
			// A stored error, such as one set through ExceptionCatcher, sends every Next press to
			// the error page instead of moving on.
			if (ErrorMessage != string.Empty)
			{
				DisplayErrorPage(ErrorMessage);
			}
			else
			{
				// The number is raised before the switch, so each case handles the page being
				// entered. Page number n shows pages[n - 1].
				CurrentPageNumber++;
				try
				{
					switch (CurrentPageNumber)
					{
						case 1:
							CreateAndConnectViewModel(activeController);
							break;

						case 2:
						case 3:
							break;

						case 4:
							// SaveDir is tested as a file path here, while the prompt shows
							// FullFileName.
							if (File.Exists(SnifferModel.SaveDir))
							{
								var message = SnifferModel.FullFileName + @" " + Resources.Diagnostics_PcapDump_FileExists + "\n" + Resources.Diagnostics_PcapDump_Replace;
								var title = Resources.Diagnostics_PcapDump_SaveAndAck;
								if (System.Windows.Forms.MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
								{
									// Declining the overwrite undoes the increment and returns
									// before the page or the state changes.
									CurrentPageNumber--;
									return;
								}
							}
							SnifferModel.SaveCaptureCommand.Execute(null);
							// The capture is saved before the service connection is closed.
							SnifferModel.Disconnect();
							break;
						default:
							DisplayErrorPage(Resources.BelneVel_Diagnostics_PcapDump_DefaultMessage);
							break;

					}

					// Even after DisplayErrorPage from the default case, this line still runs and
					// replaces the error page with pages[n - 1].
					CurrentPage = pages[CurrentPageNumber - 1];
				}
				catch (CaptureException error)
				{
					DisplayErrorPage(GetErrorText(error.Error));
				}
				catch (Exception)
				{
					DisplayErrorPage(Resources.BelneVel_Diagnostics_PcapDump_DefaultMessage);
				}

				FireStateChanged();
			}
		}

		/// <summary>
		/// Catch all thrown exceptions and display error on page
		/// </summary>
		/// <param name="e">Exception that has to be displayed</param>
		internal void ExceptionCatcher(Exception e)
		{
			// The message is only stored here and does not switch the page. The next NextPage call
			// shows it.
			if (e is CaptureException)
				ErrorMessage = GetErrorText((e as CaptureException).Error);
			else if (e is EndpointNotFoundException)
				ErrorMessage = GetErrorText(ReturnCode.OpenNiTcpDeviceError);
			else
				ErrorMessage = GetErrorText(ReturnCode.ErrorOccurred);
			FireStateChanged();
		}

		/// <summary>
		/// Displays the error page with a given message
		/// </summary>
		/// <param name="error">Message to display on the error page</param>
		private void DisplayErrorPage(string error)
		{
			ErrorMessage = error;
			views.Last().DataContext = error;
			CurrentPage = pages.Last();
			// Setting the number to pages.Count(), one past the last page index, makes IsLastPage,
			// CanDoFinish and IsFinished true. CanDoPrevious is false for this number.
			CurrentPageNumber = pages.Count();
			FireStateChanged();
		}


		/// <summary>
		/// Switches the forward to the previous page.
		/// </summary>
		/// <exception cref="FaultException">Internal error</exception>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]

		public void PreviousPage()
		{
			// The number is lowered before the switch, so each case handles the page being
			// returned to.
			CurrentPageNumber--;
			try
			{
				switch (CurrentPageNumber)
				{
					case 0:
						// Going back to page 0 drops the view model, so the next NextPage builds
						// and connects a new one.
						SnifferModel.Disconnect();
						SnifferModel = null;
						break;
					case 1:
						SnifferModel.InitUiElements();
						// Returning to page 1 clears any stored error, so forward navigation works
						// again.
						ErrorMessage = string.Empty;
						break;
                    default:
						DisplayErrorPage(Resources.BelneVel_Diagnostics_PcapDump_DefaultMessage);
                        break;
                }
				// Page 0 has no host, so the current page becomes null there.
				CurrentPage = CurrentPageNumber == 0 ? null : pages[CurrentPageNumber - 1];
			}
			catch (CaptureException error)
			{
				DisplayErrorPage(GetErrorText(error.Error));
			}
			catch (Exception)
			{
				// Unlike NextPage, errors other than CaptureException here reach the caller as a
				// FaultException.
				throw new FaultException(Resources.BelneVel_Diagnostics_PcapDump_DefaultMessage);
			}

			FireStateChanged();
		}

		/// <summary>
		/// Creates the basic view model with a valid and connected service proxy for further data transfer
		/// </summary>
		/// <param name="controller"></param>
		/// <returns>whether the connection could be established and maintained</returns>
		/// <exception cref="FaultException">Displays a fault exception.</exception>
		internal bool CreateAndConnectViewModel(IDeviceController controller)
		{
			// The firmware check below reads activeController, not the controller parameter.
			if (controller == null || controller.BaseAddress == null)
				throw new FaultException(Resources.Diagnostics_PcapDump_NotSupported);

			var oldCursor = Cursor.Current;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Firmware older than 8.3 is rejected before any network access. The version
				// string must parse, or the general catch reports the device as unavailable.
				if (new Version(activeController.FirmwareVersion) < new Version(8, 3))
					throw new CaptureException(ReturnCode.NetworkHasBeenCapturedAlready);

				// The ping waits at most 200 ms. Only a successful reply lets the view model be
				// created.
				if (new Ping().Send(controller.BaseAddress, 200)?.Status != IPStatus.Success)
					throw new CaptureException(ReturnCode.OpenNiTcpDeviceError);
			}
			catch (CaptureException error)
			{
				DisplayErrorPage(GetErrorText(error.Error));
				return false;
			}
			catch (Exception)
			{
				DisplayErrorPage(GetErrorText(ReturnCode.OpenNiTcpDeviceError));
				return false;
			}
			finally
			{
				// The cursor is restored on every exit path, including the early returns.
				Cursor.Current = oldCursor;
			}

			// check, if there is a selected object
			var comDtmType = GetComDtmOfSelectedObject(uiFramework.SelectedObject as ISelectedObject);

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Only a CaptureException is caught here. Any other exception reaches NextPage's
				// general handler.
				SnifferModel = new PcapDumpViewModel(snifferFacade, FireStateChanged, comDtmType, ExceptionCatcher, controller.DisplayName, new DefaultDispatcherAccess(Dispatcher.CurrentDispatcher));
				Cursor.Current = oldCursor;
			}
			catch (CaptureException error)
			{
				Cursor.Current = oldCursor;
				DisplayErrorPage(GetErrorText(error.Error));
				return false;
			}
			finally
			{
				Cursor.Current = oldCursor;
			}

			SnifferModel.Connect();

			// Every view except the last one, the error page, binds to the model. The error page's
			// DataContext holds the message string.
			for (var i = 0; i < views.Length - 1; i++)
				views[i].DataContext = SnifferModel;

			FireStateChanged();
			return true;
		}

		/// <summary>
		/// Gets the internal error message based on return code of sniffer service 
		/// </summary>
		/// <param name="returnCode">Return code thrown by server</param>
		/// <returns>Error message</returns>
		private string GetErrorText(ReturnCode returnCode)
		{
			switch (returnCode)
			{
				case ReturnCode.Ok:
					return string.Empty;
				case ReturnCode.ErrorOccurred:
					return Resources.BelneVel_Diagnostics_PcapDump_DefaultMessage;
				case ReturnCode.NothingCapturedYet:
					return Resources.BelneVel_Diagnostics_PcapDump_NothingCaptured;
				case ReturnCode.FilterStringNotValid:
					return Resources.BelneVel_Diagnostics_PcapDump_FilterNotValid;
				case ReturnCode.IpAddressNotValid:
					return Resources.BelneVel_Diagnostics_PcapDump_InvalidIp;
				case ReturnCode.AnotherCaptureIsStillRunning:
					return Resources.BelneVel_Diagnostics_PcapDump_OtherSnifferActive;
				case ReturnCode.OpenNiTcpDeviceError:
					// This formats with activeController, which is null when the constructor found
					// an invalid controller.
					return string.Format(Resources.BelneVel_Diagnostics_PcapDump_DeviceNotAvailable, activeController.DisplayName, activeController.BaseAddress);
				case ReturnCode.NetworkInterfaceNotFound:
					return Resources.BelneVel_Diagnostics_PcapDump_InterfaceNotFound;
				case ReturnCode.NetworkHasBeenCapturedAlready:
					return Resources.BelneVel_Diagnostics_PcapDump_ServiceNotAvailable;
			}
			return Resources.BelneVel_Diagnostics_PcapDump_DefaultMessage;
		}

		/// <summary>
		/// Gets the com protocol of a selected object
		/// </summary>
		/// <param name="selectedObject">Selected object to analyze</param>
		/// <returns>ComDtmType of selected object or default</returns>
		internal PcapFilterProperties.ComDtmTypes GetComDtmOfSelectedObject(ISelectedObject selectedObject)
		{
			if (selectedObject == null)
				return PcapFilterProperties.ComDtmTypes.Default;
			var selectedNode = selectedObject.SelectedObject;
			if (selectedNode == null)
				return PcapFilterProperties.ComDtmTypes.Default;
			// If the node is not an IProjectNode, the cast gives null.
			var projectNode = selectedNode as IProjectNode;
			if (projectNode == null)
				return PcapFilterProperties.ComDtmTypes.Default;
			var selectedProxy = projectNode.GetComDtmOfProjectNode();
			return selectedProxy == null ? PcapFilterProperties.ComDtmTypes.Default : GetComDtmType(selectedProxy);
		}

		/// <summary>
		/// Maps a scc(?) or dtm program name to known protocol name
		/// </summary>
		/// <param name="selectedProxy">Name to map</param>
		/// <returns>Mapped name</returns>
		private static PcapFilterProperties.ComDtmTypes GetComDtmType(IDtmProxy selectedProxy)
		{
			if (selectedProxy == null)
				throw new ArgumentNullException("selectedProxy");

			// Only the EtherCAT prog ID checks the device name. The first matching substring wins,
			// in the order X42, X44, X48. Unknown IDs map to Default.
			switch (selectedProxy.ProgId)
			{
				case "BelneVel.Dtms.EtherCat.EtherCatCommunicationDtm":
					if (selectedProxy.OriginalName.Contains("SYS-X42"))
						return PcapFilterProperties.ComDtmTypes.SysX42;
					if (selectedProxy.OriginalName.Contains("SYS-X44"))
						return PcapFilterProperties.ComDtmTypes.SysX44;
					if (selectedProxy.OriginalName.Contains("SYS-X48"))
						return PcapFilterProperties.ComDtmTypes.SysX48;
					if (selectedProxy.OriginalName.Contains("KCB"))
						return PcapFilterProperties.ComDtmTypes.Default;
					return PcapFilterProperties.ComDtmTypes.Default;
				case "BelneVel.Dtms.Profinet.ProfinetCommunicationDtm":
					return PcapFilterProperties.ComDtmTypes.Profinet;
				case "BelneVel.Dtms.ProfibusCP5614.ProfibusCommunicationDtm":
					return PcapFilterProperties.ComDtmTypes.Default;
				case "LandaliaEIPMasterDTM.DTMCore.1":
					return PcapFilterProperties.ComDtmTypes.Profinet;
				case "BelneVel.Dtms.Interbus.InterbusCommunicationDtm":
					return PcapFilterProperties.ComDtmTypes.Default;
				default:
					return PcapFilterProperties.ComDtmTypes.Default;
			}
		}


		/// <summary>
		/// Closes the ui
		/// </summary>
		public void Close()
		{
			ShutDownCaptureWizard(SnifferModel);
		}

		/// <summary>
		/// Cancels the operation. Called when the cancel button is pushed.
		/// </summary>
		public void Cancel()
		{
			ShutDownCaptureWizard(SnifferModel);
		}

		/// <summary>
		/// Performs a finish action
		/// </summary>
		public void Finish()
		{
			ShutDownCaptureWizard(SnifferModel);
		}

		/// <summary>
		/// Clean up collections for last dump
		/// </summary>
		/// <param name="sniffer">proxy to service</param>
		private void ShutDownCaptureWizard(PcapDumpViewModel sniffer)
		{
			// The view model can be null before page 1 or after going back to page 0, so a
			// null-conditional call is used.
			sniffer?.Dispose();
		}

		/// <summary>
		/// Gets required context of the filter.
		/// </summary>
		public ImportExportPrecondition Precondition => ImportExportPrecondition.IoController;

		#endregion

		/// <summary>
		/// Event is fired when state changed
		/// </summary>
		public event EventHandler StateChanged;

		/// <summary>
		/// Generate an event for owner, that user goes to another page
		/// </summary>
		internal void FireStateChanged()
		{
			StateChanged?.Invoke(this, EventArgs.Empty);
		}


		/// <summary>
		/// Creates the element host.
		/// </summary>
		/// <param name="child">The child.</param>
		/// <returns>Generated Windows.Forms.Integration.ElementHost</returns>
		public ElementHost CreateElementHost(System.Windows.UIElement child)
		{
			if (child == null)
				throw new ArgumentNullException("child");

			// The host keeps the default cursor while CreateAndConnectViewModel switches
			// Cursor.Current to the wait cursor.
			return new ElementHost() { Child = child, AutoSize = true, Cursor = Cursors.Default };
		}

	}
}
