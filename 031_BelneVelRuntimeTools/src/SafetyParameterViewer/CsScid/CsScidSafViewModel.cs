/*
 * View model for a CsScid safety parameter file. Initialize must run first, because it stores the
 * owning viewer component and the external file that the root is read from. On first use of any
 * property, the file is taken from the viewer's object store, deserialized once and cached. Id and
 * Crc then edit the cached root directly, and Content wraps its content section.
 */
using BelneVel.Atoms;
using Device = BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafFileSerializer.CsScid;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.CsScid
{
	public class CsScidSafViewModel : SafetyParameterViewModelBase
	{
		private Device.IExternalFile externalSafFile;
		private CsScidRoot root;

		private ContentViewModel content;
		private SafetyParameterViewerComponent viewerComponent;

		/// <summary>
		/// Created on first read from the root's Content, which also triggers deserialization if it
		/// has not happened yet.
		/// </summary>
		public ContentViewModel Content => this.content ?? (this.content = new ContentViewModel(this.CsScidRoot.Content));

        public uint Id
		{
			get { return this.CsScidRoot.Id; }
			set
			{
				if (this.CsScidRoot.Id != value)
				{
					// Changes stay in the cached root and are not written back to the file by this
					// class.
					this.CsScidRoot.Id = value;
					this.OnPropertyChanged(nameof(this.Id));
				}
			}
		}

		public uint Crc
		{
			get { return this.CsScidRoot.Crc; }
			set
			{
				if (this.CsScidRoot.Crc != value)
				{
					this.CsScidRoot.Crc = value;
					this.OnPropertyChanged(nameof(this.Crc));
				}
			}

		}

		/// <summary>
		/// Deserializes the archive file only once; later reads return the same object even if the
		/// file changes.
		/// </summary>
		private CsScidRoot CsScidRoot
		{
			get
			{
				if (this.root == null)
				{
					using (Stream stream = this.externalSafFile.GetArchiveFile(this.viewerComponent.ObjectStore).OpenRead())
					{
						this.root = BinarySerializerHelper.Deserialize<CsScidRoot>(stream);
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
