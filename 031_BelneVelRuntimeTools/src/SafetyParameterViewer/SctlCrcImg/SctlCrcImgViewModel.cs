using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafFileSerializer.SctlCrcImg;
using System.Collections.Generic;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlCrcImg
{
	/// <summary>
	/// The view model for the safety parameter SctlCrcImgView.
	/// </summary>
	/// <seealso cref="SafetyParameterViewModelBase" />
	public class SctlCrcImgViewModel
		: SafetyParameterViewModelBase
	{
		/// <summary>
		/// The external SctlCrcImg file.
		/// </summary>
		private IExternalFile externalSctlCrcImgFile;

		/// <summary>
		/// The footer view model.
		/// </summary>
		private FooterViewModel footerViewModel;

		/// <summary>
		/// The header view model.
		/// </summary>
		private HeaderViewModel headerViewModel;

		/// <summary>
		/// The record view models.
		/// </summary>
		private List<RecordViewModel> recordViewModels;

		/// <summary>
		/// The SctlCrcImg root.
		/// </summary>
		private SctlCrcImgRoot safeDevRoot;

		/// <summary>
		/// The viewer component.
		/// </summary>
		private SafetyParameterViewerComponent viewerComponent;

		/// <summary>
		/// Gets the footer viewModel.
		/// </summary>
		/// <value>
		/// The footer viewModel.
		/// </value>
		public FooterViewModel FooterViewModel
		{
			// The sum CRC is copied into the footer once, on first request; reading it loads the
			// file.
			get { return footerViewModel ?? (footerViewModel = new FooterViewModel(SctlCrcImgRoot.SumCrc)); }
		}

		/// <summary>
		/// Gets the header viewModel.
		/// </summary>
		/// <value>
		/// The header viewModel.
		/// </value>
		public HeaderViewModel HeaderViewModel
		{
			get { return headerViewModel ?? (headerViewModel = new HeaderViewModel(SctlCrcImgRoot.Header)); }
		}

		/// <summary>
		/// Gets the record viewModels.
		/// </summary>
		/// <value>
		/// The record viewModels.
		/// </value>
		public List<RecordViewModel> RecordViewModels
		{
			get
			{
				// The list is built once and cached, so later changes to the root's record
				// collection are not reflected.
				if (recordViewModels != null)
				{
					return recordViewModels;
				}

				recordViewModels = new List<RecordViewModel>();
				// One view model per record, in file order; a file without records gives an empty
				// list.
				foreach (SctlCrcImgRecord record in SctlCrcImgRoot.Records)
				{
					recordViewModels.Add(new RecordViewModel(record));
				}

				return recordViewModels;
			}
		}

		/// <summary>
		/// Gets the SctlCrcImg root.
		/// </summary>
		/// <value>
		/// The content.
		/// </value>
		private SctlCrcImgRoot SctlCrcImgRoot
		{
			get
			{
				// Deserialized on first access and kept for the life of the view model; requires
				// Initialize to have supplied the file and the component.
				if (safeDevRoot == null)
				{
					using (var stream = ExternalFilesUtilities.GetArchiveFile(externalSctlCrcImgFile, viewerComponent.ObjectStore).OpenRead())
					{
						safeDevRoot = BinarySerializerHelper.Deserialize<SctlCrcImgRoot>(stream);
					}
				}
				return safeDevRoot;
			}
		}

		/// <summary>
		/// Initializes this instance including all sub-view-models which are available on each instance.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="externalFile">The external file.</param>
		public override void Initialize(SafetyParameterViewerComponent parent, IExternalFile externalFile)
		{
			// Only stores the references; the file is read lazily by the properties.
			viewerComponent = parent;
			externalSctlCrcImgFile = externalFile;
		}
	}
}
