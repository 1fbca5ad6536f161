/*
 * Backs the ENI viewer window. It deserializes the ENI file on first access to EniFile and wraps
 * each Cyclic of its Config in a CyclicProxy. It also exposes the zoom factor BitWidth and the
 * lowest process-data bit MinBit, which the drawing proxies use for their coordinates. The proxies
 * subscribe to PropertyChanged, so setting BitWidth rescales every drawing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using BelneVel.Common.ResourceAccess;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Eni;
using BelneVel.RuntimeTools.Common;
using BelneVel.RuntimeTools.EniViewer.EniItems;

namespace BelneVel.RuntimeTools.EniViewer
{
	public class EniViewerViewModel : INotifyPropertyChanged
	{
		private double bitWidth = EniItems.Constants.BitWidth;
		private EniProfile eniFile;
		private IIndexedResourceAccessor resources;
		private readonly string filename;
		private readonly string title;
		private List<CyclicProxy> cyclics;
		private RelayCommand resetBitWithCommand;
		private int? minSendBit;
		private int? minRecvBit;

		public string Filename
		{
			get
			{
				return this.filename;
			}
		}

		public EniProfile EniFile
		{
			get
			{
				if (this.eniFile == null)
				{
					// File.OpenRead throws if the file cannot be opened; nothing is cached then,
					// so the next access tries again.
					using (Stream stream = File.OpenRead(this.Filename))
					{
						this.eniFile = SerializerHelper.Deserialize<EniProfile>(stream);
					}
				}
				return this.eniFile;
			}
		}

		public IIndexedResourceAccessor Resources
		{
			get
			{
				if (this.resources == null)
				{
					this.resources = new FrameworkResourceAccessor("RuntimeTools");
				}
				return this.resources;
			}
		}

		public string Title
		{
			get
			{
				return this.title;
			}
		}

		public List<CyclicProxy> Cyclics
		{
			get
			{
				if (this.cyclics == null)
				{
					this.cyclics = new List<CyclicProxy>();
					foreach (var cyclic in this.EniFile.Config.Cyclics)
					{
						// Each proxy subscribes to this view model's PropertyChanged in its
						// constructor.
						this.cyclics.Add(new CyclicProxy(this, cyclic));
					}
				}

				return this.cyclics;
			}
		}

		public EniViewerViewModel(string filename, string title)
		{
			this.filename = filename;
			// E.g. title "plant.xml" becomes "plant.xml - Eni Viewer".
			this.title = string.Format("{0} - Eni Viewer", title);
		}

		public EniViewerViewModel(string filename)
			: this(filename, filename)
		{
		}

		private void ResetBitWith()
		{
			this.BitWidth = EniItems.Constants.BitWidth;
		}
		
		public double BitWidth
		{
			get
			{
				return this.bitWidth;
			}

			set
			{
				// Raising only on a real change keeps listeners from recomputing widths and
				// redrawing for nothing.
				if (this.bitWidth != value)
				{
					this.bitWidth = value;
					this.OnPropertyChanged("BitWidth");
				}
			}
		}

		public System.Windows.Input.ICommand ResetBitWidthCommand
		{
			get
			{
				if (this.resetBitWithCommand == null)
				{
					this.resetBitWithCommand = new RelayCommand(param => this.ResetBitWith());
				}

				return this.resetBitWithCommand;
			}
		}

		public int MinBit
		{
			get
			{
				// The smaller of the two cached minima. A side with no specified BitStart reports
				// int.MaxValue, so MinBit is int.MaxValue only when both sides have none.
				return System.Math.Min(this.MinSendBit, this.MinRecBit);
			}
		}

		private int GetMinSendBit()
		{
			// Starts at int.MaxValue so the first specified BitStart replaces it; that value is
			// returned unchanged when Config is null or no send has BitStartSpecified.
			int min = int.MaxValue;
			if (this.EniFile.Config != null)
			{
				foreach (Slave slave in this.EniFile.Config.Slaves)
				{
					if (slave.ProcessData != null)
					{
						foreach (Send send in slave.ProcessData.Sends)
						{
							if (send.BitStartSpecified)
							{
								min = System.Math.Min(min, send.BitStart);
							}
						}
					}
				}
			}

			return min;
		}

		private int GetMinRecvBit()
		{
			int min = int.MaxValue;
			if (this.EniFile.Config != null)
			{
				foreach (Slave slave in this.EniFile.Config.Slaves)
				{
					if (slave.ProcessData != null)
					{
						foreach (Recv recv in slave.ProcessData.Recvs)
						{
							if (recv.BitStartSpecified)
							{
								min = System.Math.Min(min, recv.BitStart);
							}
						}
					}
				}
			}

			return min;
		}

		internal int MinSendBit
		{
			get
			{
				// Computed once on first access and cached for the life of the view model; the
				// first call also triggers loading of EniFile.
				if (!this.minSendBit.HasValue)
				{
					this.minSendBit = this.GetMinSendBit();
				}

				return this.minSendBit.Value;
			}
		}

		internal int MinRecBit
		{
			get
			{
				if (!this.minRecvBit.HasValue)
				{
					this.minRecvBit = this.GetMinRecvBit();
				}

				return this.minRecvBit.Value;
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
