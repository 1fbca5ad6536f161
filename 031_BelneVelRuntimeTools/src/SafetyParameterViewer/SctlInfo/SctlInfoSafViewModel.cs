using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlInfo;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlInfo
{
	/// <summary>
	/// The view model for the sctl.info.saf file.
	/// </summary>
	/// <seealso cref="SafetyParameterViewModelBase" />
	public class SctlInfoSafViewModel : SafetyParameterViewModelBase
	{
		/// <summary>
		/// The external SAF file.
		/// </summary>
		private IExternalFile externalSafFile;

		/// <summary>
		/// The common header.
		/// </summary>
		private CommonHeaderViewModel header;

		/// <summary>
		/// The sctlinfosaf root.
		/// </summary>
		private SctlInfoRoot root;

		/// <summary>
		/// The viewer component.
		/// </summary>
		private SafetyParameterViewerComponent viewerComponent;

		/// <summary>
		/// The view model for the common header.
		/// </summary>
		/// <value>
		/// The general metadata.
		/// </value>
		public CommonHeaderViewModel Header
		{
			// Built on first read; reading Root here deserializes the whole file, so Initialize
			// must already have run.
			get { return header ?? (header = new CommonHeaderViewModel(Root.Header)); }
		}

		/// <summary>
		/// The first part of the major version number.
		/// That is the first part of the version that the safety configuration was made with.
		/// Not changed when the version number is incremented.
		/// </summary>
		/// <value>
		/// The major version major part.
		/// </value>
		public ushort MajorVersionMajorPart
		{
			// The first read of any version property loads the file through Root; later reads use
			// the cached root.
			get { return Root.CommonVersionInformation.MajorVersionMajorPart; }
			set
			{
				// Notifies only on a real change, so rebinding the same value raises no
				// PropertyChanged; the new value lives only in the in-memory root.
				if (Root.CommonVersionInformation.MajorVersionMajorPart != value)
				{
					Root.CommonVersionInformation.MajorVersionMajorPart = value;
					OnPropertyChanged(nameof(MajorVersionMajorPart));
				}
			}
		}

		/// <summary>
		/// The second part of the major version number.
		/// That is the second part of the version that the safety configuration was made with.
		/// Not changed when the version number is incremented.
		/// </summary>
		/// <value>
		/// The major version minor part.
		/// </value>
		public ushort MajorVersionMinorPart
		{
			get { return Root.CommonVersionInformation.MajorVersionMinorPart; }
			set
			{
				if (Root.CommonVersionInformation.MajorVersionMinorPart != value)
				{
					Root.CommonVersionInformation.MajorVersionMinorPart = value;
					OnPropertyChanged(nameof(MajorVersionMinorPart));
				}
			}
		}

		/// <summary>
		/// Gets or sets the minor versions major part.
		/// The first part of the minor version number.
		/// That is the first part of the current version of the safety configuration.
		/// This number is incremented on every change to the safety configuration (except if "Revert to saved version" is used in CellDT).
		/// </summary>
		/// <value>
		/// The minor version major part.
		/// </value>
		public ushort MinorVersionMajorPart
		{
			get { return Root.CommonVersionInformation.MinorVersionMajorPart; }
			set
			{
				if (Root.CommonVersionInformation.MinorVersionMajorPart != value)
				{
					Root.CommonVersionInformation.MinorVersionMajorPart = value;
					OnPropertyChanged(nameof(MinorVersionMajorPart));
				}
			}
		}

		/// <summary>
		/// The second part of the minor version number.
		/// That is the second part of the current version of the safety configuration.
		/// This number is incremented on every change to the safety configuration (except if "Revert to saved version" is used in CellDT).
		/// </summary>
		/// <value>
		/// The minor version minor part.
		/// </value>
		public ushort MinorVersionMinorPart
		{
			get { return Root.CommonVersionInformation.MinorVersionMinorPart; }
			set
			{
				if (Root.CommonVersionInformation.MinorVersionMinorPart != value)
				{
					Root.CommonVersionInformation.MinorVersionMinorPart = value;
					OnPropertyChanged(nameof(MinorVersionMinorPart));
				}
			}
		}

		/// <summary>
		/// Gets the sctlinfosaf root.
		/// </summary>
		/// <value>
		/// The sctlinfosaf root.
		/// </value>
		private SctlInfoRoot Root
		{
			get
			{
				// The file is deserialized once per view model and cached; later reads return the
				// same instance, so values set through the properties persist. Needs
				// viewerComponent and externalSafFile from Initialize, otherwise
				// viewerComponent.ObjectStore throws.
				if (root == null)
				{
					// The stream is disposed right after deserialization, so the root must be
					// fully read here and keeps no link to the file.
					using (var stream = ExternalFilesUtilities.GetArchiveFile(externalSafFile, viewerComponent.ObjectStore).OpenRead())
					{
						root = BinarySerializerHelper.Deserialize<SctlInfoRoot>(stream);
					}
				}
				return root;
			}
		}

		/// <summary>
		/// Initializes this instance including all sub-view-models which are available on each instance.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="externalFile">The external file.</param>
		public override void Initialize(SafetyParameterViewerComponent parent, IExternalFile externalFile)
		{
			// Only stores the references; no file access happens until a property is read.
			viewerComponent = parent;
			externalSafFile = externalFile;
		}
	}
}
