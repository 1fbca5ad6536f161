/*
 * Presents one Cyclic entry of the loaded ENI profile as a drawable row. It computes the canvas
 * width from the largest input extent of its commands and recomputes it whenever the view model's
 * BitWidth changes. It supplies the header element followed by every frame's command elements, and
 * both the header and the frame proxies are created lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.RuntimeTools.EniViewer.EniItems
{
	public class CyclicProxy : INotifyPropertyChanged
	{
		private readonly EniViewerViewModel owner;
		private readonly EniViewerViewModel root;
		private readonly Cyclic cyclic;
		private double width;
		private List<CyclicFrameProxy> cyclicFrames;
		private TelegramHeaderProxy startAddress;

		internal EniViewerViewModel Owner
		{
			get
			{
				return this.owner;
			}
		}

		public CyclicProxy(EniViewerViewModel owner, Cyclic cyclic)
		{
			this.owner = owner;
			this.cyclic = cyclic;
			this.root = owner;
			// Subscribing here keeps Width in step with later BitWidth changes on the view model.
			this.root.PropertyChanged += this.RootPropertyChanged;
			this.Width = this.GetWidth();
		}

		private void RootPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("BitWidth"))
			{
				this.Width = this.GetWidth();
			}
		}

		private double GetWidth()
		{
			double maxSize = 0;
			foreach (CyclicFrame cyclicFrame in this.cyclic.Frames)
			{
				foreach (FrameCommand command in cyclicFrame.Commands)
				{
					// Tracks the largest InputOffs + DataLength, in bytes, over all frames'
					// commands; with no commands it stays 0.
					maxSize = Math.Max(maxSize, command.InputOffs + command.DataLength);
				}
			}

			// Adds two bytes of margin, shifts by MinBit, scales by BitWidth and adds a border on
			// each side; e.g. maxSize 10, MinBit 0 and BitWidth 3.75 give 20 + 96 * 3.75 = 380.
			return EniItems.Constants.Border * 2 + ((this.root.MinBit + ((maxSize + 2) * 8)) * this.root.BitWidth);
		}

		public string Name
		{
			get
			{
				return string.Format(
					System.Globalization.CultureInfo.InvariantCulture,
					"Task {0} {1}",
					this.cyclic.TaskId ?? string.Empty,
					this.cyclic.Comment ?? string.Empty);
			}
		}

		public double Height
		{
			get
			{
				return EniItems.Constants.DrawingHeight;
			}
		}

		public double Width
		{
			get
			{
				return this.width;
			}

			set
			{
				// Only a real change raises PropertyChanged, so bound layout is not refreshed
				// needlessly.
				if (this.width != value)
				{
					this.width = value;
					this.OnPropertyChanged("Width");
				}
			}
		}

		private List<CyclicFrameProxy> CyclicFrames
		{
			get
			{
				if (this.cyclicFrames == null)
				{
					this.cyclicFrames = new List<CyclicFrameProxy>();
					foreach (CyclicFrame cyclicFrame in this.cyclic.Frames)
					{
						this.cyclicFrames.Add(new CyclicFrameProxy(this.root, this, cyclicFrame));
					}
				}

				return this.cyclicFrames;
			}
		}

		private TelegramHeaderProxy StartAddress
		{
			get
			{
				if (this.startAddress == null)
				{
					this.startAddress = new TelegramHeaderProxy(this.root, this);
				}

				return this.startAddress;
			}
		}

		/// <summary>
		/// The telegram header always comes first, followed by each frame's elements in frame
		/// order.
		/// </summary>
		public List<UIElement> GetUIElements()
		{
			var list = new List<UIElement>();
			list.Add(this.StartAddress);
			foreach (CyclicFrameProxy frame in this.CyclicFrames)
			{
				list.AddRange(frame.GetUIElements());
			}

			return list;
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
