/*
 * Edits a controller's host name, robot name, robot description and an RDC restore flag, and tells
 * the caller whether anything changed. Each property setter records the first value it receives in
 * originalValues, so the initial load sets the baseline and later edits change only the fields.
 * The view model implements IDataErrorInfo, whose indexer runs the per-property checks that WPF
 * validation calls. On OK the dialog commits its binding group, then sets DialogResult from
 * CheckChanges, which compares each current value with its baseline.
 */
namespace BelneVel.KrcOnline.SystemInfo.Dialogs
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Net.NetworkInformation;
	using System.Net.Sockets;
	using System.Text.RegularExpressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Forms;
	using System.Windows.Interop;
	using System.Windows.Threading;

	using BelneVel.AFApplicationCore;
	using BelneVel.AtomsServices.DeviceControllerServices;
	using BelneVel.Common.ResourceAccess;
	using BelneVel.CoreUtil.ExceptionHandling;
	using BelneVel.CoreUtil.Logging;
	using BelneVel.KrcOnline.SystemInfo.Resources;
	using BelneVel.KrcOnline.SystemInfo.ViewModel;
	using BelneVel.KrcOnline.ViewModel;
	using BelneVel.OnlineServicesFacade;

	#region DeviceProperiesDialog

	/// <summary>
	/// Interaction logic for DeviceProperiesDialog.xaml
	/// </summary>
	public partial class DeviceProperiesDialog : DialogBase
	{
		#region Constructors and Destructors

		public DeviceProperiesDialog()
		{
			this.InitializeComponent();
		}

		#endregion

		#region Methods

		private void ButtonOk_Click(object sender, RoutedEventArgs e)
		{
			DevicePropertiesViewModel viewModel = this.Model as DevicePropertiesViewModel;

			// Pushes pending binding values into the view model first, so CheckChanges compares
			// the edited values rather than stale ones.
			this.BindingGroup.CommitEdit();

			if (viewModel != null)
			{
				// True only when a value differs from its baseline, so false means nothing was
				// edited; without a view model DialogResult stays unset.
				this.DialogResult = viewModel.CheckChanges();
			}

			this.Close();
		}

		#endregion
	}

	#endregion

	#region DeviceProperiesViewModel

	internal class DevicePropertiesViewModel : ViewModelBase, IDataErrorInfo
	{
		#region Fields

		/// <summary>
		/// Maps each property name to the first value assigned to it, which CheckChanges compares
		/// against.
		/// </summary>
		private readonly Dictionary<string, object> originalValues;

		private string hostName;

		/// <summary>
		/// Nullable so that null can mean never set; the getter reports false until then.
		/// </summary>
		private bool? restoreRdc;

		private string robotDescription;

		private string robotName;

		#endregion

		#region Constructors and Destructors

		public DevicePropertiesViewModel(IViewModel owner)
			: base(owner)
		{
			this.originalValues = new Dictionary<string, object>();
			this.Resources = new SimpleResourceAccessor(DevicePropertiesDialogResource.ResourceManager, false);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// No object-level error; validation is per property through the indexer.
		/// </summary>
		public string Error => null;

		public string HostName
		{
			get
			{
				return this.hostName;
			}

			set
			{
				if (this.hostName == value)
				{
					return;
				}

				// A null field marks the first assignment, whose value becomes the baseline.
				if (this.hostName == null)
				{
					this.originalValues.Add("HostName", value);
				}

				this.hostName = value;
			}
		}

		public bool RestoreRDC
		{
			get
			{
				return this.restoreRdc == true;
			}

			set
			{
				if (this.restoreRdc == value)
				{
					return;
				}

				if (this.restoreRdc == null)
				{
					this.originalValues.Add("RestoreRDC", value);
				}

				this.restoreRdc = value;
			}
		}

		public string RobotDescription
		{
			get
			{
				return this.robotDescription;
			}

			set
			{
				// Unlike the other setters, this one uses the dictionary key as the
				// first-assignment marker, so a null first value is also recorded as the baseline.
				if (this.robotDescription == value && this.originalValues.ContainsKey("RobotDescription"))
				{
					return;
				}

				if (!this.originalValues.ContainsKey("RobotDescription"))
				{
					this.originalValues.Add("RobotDescription", value);
				}

				this.robotDescription = value;
			}
		}

		public string RobotName
		{
			get
			{
				return this.robotName;
			}

			set
			{
				if (this.robotName == value)
				{
					return;
				}

				if (this.robotName == null)
				{
					this.originalValues.Add("RobotName", value);
				}

				this.robotName = value;
			}
		}

		#endregion

		#region Explicit Interface Properties

		/// <summary>
		/// Returns null for a valid value or a localized message otherwise, e.g. a 300-character
		/// description gives the too-long message with limit 256; property names not listed give no
		/// error.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				string error = null;
				switch (columnName)
				{
					case "RobotName":
						error = CheckValidRobotName(this.RobotName, DevicePropertiesDialogResource.KinematicNameText);
						break;
					case "HostName":
						error = CheckValidHostName(this.HostName, DevicePropertiesDialogResource.ConrollerNameText);
						break;
					case "RobotDescription":
						if (this.RobotDescription != null && this.RobotDescription.Length > 256)
						{
							error = string.Format(
								DevicePropertiesDialogResource.Error_TextTooLong,
								DevicePropertiesDialogResource.KinematicDescriptionText,
								256);
						}

						break;
				}

				return error;
			}
		}

		#endregion

		#region Public Methods and Operators

		public bool CheckChanges()
		{
			if (this.originalValues.ContainsKey("HostName")
				&& !this.HostName.Equals(this.originalValues["HostName"] as string))
			{
				return true;
			}

			if (this.originalValues.ContainsKey("RobotName")
				&& !this.RobotName.Equals(this.originalValues["RobotName"] as string))
			{
				return true;
			}

			// string.Equals handles a null description or baseline.
			if (this.originalValues.ContainsKey("RobotDescription")
				&& !string.Equals(this.RobotDescription, this.originalValues["RobotDescription"] as string))
			{
				return true;
			}

			if (this.originalValues.ContainsKey("RestoreRDC")
				&& !this.RestoreRDC.Equals(this.originalValues["RestoreRDC"] as bool?))
			{
				return true;
			}

			return false;
		}
		#endregion

		/// <summary>
		/// Allows 1 to 24 letters, digits, _, $, # or -; IgnorePatternWhitespace makes the trailing
		/// space in the pattern insignificant.
		/// </summary>
		private static readonly Regex ValidNameRegex = new Regex(
			"^[a-zA-Z0-9_$#-]{1,24}$ ",
			RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture);

		#region Methods

		internal static string CheckValidHostName(string input, string inputText)
		{
			string error = null;
			if (!ValidNameRegex.Match(input).Success)
			{
				// A failed match longer than 24 characters is reported as too long and any other
				// as invalid characters, so an empty name or "a b" gets the invalid-characters
				// message.
				error = input.Length > 24
							? string.Format(
								DevicePropertiesDialogResource.Error_TextTooLong,
								inputText,
								24)
							: string.Format(DevicePropertiesDialogResource.Error_InvalidCharacters, inputText);
			}

			return error;
		}

		internal static string CheckValidRobotName(string input, string inputText)
		{
			// Characters are checked before length, so a name with both problems reports invalid
			// characters.
			if (DeviceControllerNameHelper.GetInvalidCharacters(input).Any())
			{
				return string.Format(
					DevicePropertiesDialogResource.Error_InvalidCharacters,
					inputText);
			}

			if (input.Length > DeviceControllerNameHelper.MaxNameLength)
			{
				return string.Format(
					DevicePropertiesDialogResource.Error_TextTooLong,
					inputText,
					DeviceControllerNameHelper.MaxNameLength);
			}

			return null;
		}
		#endregion
	}

	#endregion
}
