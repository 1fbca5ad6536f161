/*
 * View model for a CsTunid safety parameter file. Initialize stores the viewer component and
 * external file and must run before any property is read. The first property access reads the
 * archive file through the viewer's object store, deserializes the root and caches it. Id and Crc
 * edit that root directly. The Unid and Snn child view models are built lazily over the root's
 * Unid section and its nested Snn.
 */
using BelneVel.Atoms;
using Device = BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafFileSerializer.CsTunid;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.CsTunid
{
	public class CsTunidSafViewModel : SafetyParameterViewModelBase
	{
		private Device.IExternalFile externalSafFile;

		private SafetyParameterViewerComponent viewerComponent;

		private CsTunidRoot root;
		private UnidViewModel unidViewModel;
		private SnnViewModel snnViewModel;

		public uint Id
		{
			get { return Root.Id; }
			set
			{
				if (this.Root.Id != value)
				{
					this.Root.Id = value;
					this.OnPropertyChanged(nameof(this.Id));
				}
			}
		}

		public uint Crc
		{
			get { return Root.Crc; }
			set
			{
				if (this.Root.Crc != value)
				{
					this.Root.Crc = value;
					this.OnPropertyChanged(nameof(this.Crc));
				}
			}

		}

		/// <summary>
		/// Wraps the root's Unid section; built once on first read.
		/// </summary>
		public UnidViewModel UnidViewModel => this.unidViewModel ?? (this.unidViewModel = new UnidViewModel(this.Root.Unid));

	    /// <summary>
	    /// Wraps Snn, which is reached through Unid, so both share the same cached root.
	    /// </summary>
	    public SnnViewModel SnnViewModel => this.snnViewModel ?? (this.snnViewModel = new SnnViewModel(this.Root.Unid.Snn));
        
        /// <summary>
        /// Opened and deserialized on first access only; the stream is disposed right after
        /// reading.
        /// </summary>
        private CsTunidRoot Root
		{
			get
			{
				if (this.root == null)
				{
					using (Stream stream = this.externalSafFile.GetArchiveFile(this.viewerComponent.ObjectStore).OpenRead())
					{
						this.root = BinarySerializerHelper.Deserialize<CsTunidRoot>(stream);
					}
				}

				return this.root;
			}
		}

		public override void Initialize(SafetyParameterViewerComponent parent, Device.IExternalFile externalFile)
		{
			this.viewerComponent = parent;
			this.externalSafFile = externalFile;
		}
	}
}
