/*
 * Holds the metadata shown for a solution file, plus an editable preview image and project lease
 * time. The constructor fills the texts with a loading placeholder and builds the preset
 * lease-time list, and a provider overwrites them later. Base64Image, LeaseTimes and
 * ProjectLeaseTime notify only on a real change, and setting ProjectLeaseTime also makes sure the
 * list holds that value.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Forms;

namespace BelneVel.AtomsServices.FileInfoProvider
{
	public class WvsInformation : NotifyPropertyChanged, IInformation
	{
		#region Fields

		/// <summary>
		/// Preview box in pixels; larger images are shrunk to fit it, and smaller ones are kept as
		/// they are.
		/// </summary>
		private static readonly int PreviewImageHeight = 160;
		private static readonly int PreviewImageWidth = 215;
		private string base64Image;
		private int projectLeaseTime;

		private ObservableCollection<LeaseTime> leaseTimes;
		#endregion Fields

		#region Constructors

		public WvsInformation()
		{
			ChangeImageFromFileCommand = new RelayCommand(ChangeImageFromFile);
			string loading = Resources.Loading;
			Name = loading;
			Version = loading;
			WindowTitle = loading;
			Description = loading;
			CreationTool = loading;
			ModificationTools = new List<string> { loading };
			Options = new List<string> { loading };
			// Starting false makes IsDescriptionReadOnly true until a caller allows editing.
			CanSaveData = false;
			LeaseTimes = new ObservableCollection<LeaseTime>(SetupLeaseTimes());
		}

		#endregion Constructors

		#region Properties

		public System.IO.FileInfo FileInfo { get; set; }

		public string Name { get; set; }

		public string Version { get; set; }

		public string WindowTitle { get; set; }

		public string ClipboardText { get; internal set; }

		public string Base64Image
		{
			get { return base64Image; }
			set
			{
				if (value == base64Image)
				{
					return;
				}

				base64Image = value;
				FirePropertyChanged(() => Base64Image);
			}
		}

		public bool CanSaveData { get; set; }

		public System.Windows.Input.ICommand ChangeImageFromFileCommand { get; private set; }

		public string CreationTool { get; set; }

		public bool CreationToolSpecified { get; set; }

		public string Description { get; set; }

		public bool IsDescriptionReadOnly
		{
			get { return ! CanSaveData; }
		}

		public ObservableCollection<LeaseTime> LeaseTimes
		{
			get { return leaseTimes; }
			private set
			{
				if (Equals(value, leaseTimes))
				{
					return;
				}
				leaseTimes = value;
				FirePropertyChanged(() => LeaseTimes);
			}
		}

		public IList<string> ModificationTools { get; set; }

		public List<string> Options { get; set; }

		public int ProjectLeaseTime
		{
			get { return projectLeaseTime; }
			set
			{
				if (value == projectLeaseTime)
				{
					return;
				}
				projectLeaseTime = value;
				FirePropertyChanged(() => ProjectLeaseTime);

				// Runs after the notification, so a value outside the presets, such as 5400, is
				// inserted into LeaseTimes.
				EnsureLeaseTimes();
			}
		}

		public string Title { get; set; }

		public string ProjectLeaseTimeInfotext
		{
			get
			{
				return GetLeaseTimeText(ProjectLeaseTime);
			}
		}

		/// <summary>
		/// Formats a value in seconds: 0 is Never, values below 60 or not whole minutes stay in
		/// seconds, and whole hours win over minutes. For example 7200 gives 2 hours, 5400 gives 90
		/// minutes and 90 gives 90 seconds.
		/// </summary>
		public static string GetLeaseTimeText(int leaseTime)
		{
			if (leaseTime == 0)
			{
				return Resources.Never;
			}

			if (leaseTime < 60)
			{
				return string.Format(Resources.ProjectLeaseTimeFormatSeconds, leaseTime);
			}

			if ((leaseTime % 3600) == 0)
			{
				if (leaseTime == 3600)
				{
					return string.Format(Resources.ProjectLeaseTimeFormatHour, 1);
				}
				return string.Format(Resources.ProjectLeaseTimeFormatHours, (leaseTime / 3600));
			}

			if ((leaseTime % 60) == 0)
			{
				if (leaseTime == 60)
				{
					return string.Format(Resources.ProjectLeaseTimeFormatMinute, (leaseTime / 60));
				}
				return string.Format(Resources.ProjectLeaseTimeFormatMinutes, (leaseTime / 60));
			}
			return string.Format(Resources.ProjectLeaseTimeFormatSeconds, leaseTime);
		}

		#endregion Properties

		#region Methods


		private void ChangeImageFromFile(object obj)
		{
			var oDlg = new OpenFileDialog
			{
				Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|All files (*.*)|*.*" // Filter files by extension
			};

			if (oDlg.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			// A null result means the file could not be loaded or scaled, and the current image is
			// then kept.
			Image image = GetRescaledImage(oDlg.FileName);
			if (image == null)
			{
				return;
			}

			Base64Image = EncodeImageToBase64(image);
		}

		private string EncodeImageToBase64(Image img)
		{
			var bmp = new Bitmap(img);
			using (MemoryStream stream = new MemoryStream())
			{
				bmp.Save(stream, ImageFormat.Jpeg);
				return Convert.ToBase64String(stream.ToArray()); 
			} 
		}

		private Image GetRescaledImage(string fileName)
		{
			try
			{
				Image srcImg = Image.FromFile(fileName);
				double factor1 = PreviewImageWidth / (double)srcImg.Width;
				double factor2 = PreviewImageHeight / (double)srcImg.Height;
				int newWidth;
				int newHeight;
				// Both factors are at least 1, so both sides already fit and small images are
				// never enlarged.
				if (factor1 >= 1.0 && factor2 >= 1.0)
				{
					newWidth = srcImg.Width;
					newHeight = srcImg.Height;
				}
				else if (factor1 <= factor2)
				{
					// The smaller factor decides which side is pinned: 430x200 gives factors 0.5
					// and 0.8, so the width becomes 215 and the height 100.
					newWidth = PreviewImageWidth;
					newHeight = (int)(srcImg.Height * factor1);
				}
				else
				{
					// Height is the tighter side here: 100x320 gives factors 2.15 and 0.5, so the
					// result is 50x160.
					newHeight = PreviewImageHeight;
					newWidth = (int)(srcImg.Width * factor2);
				}
				// The abort callback never aborts, and IntPtr.Zero is the callback data that
				// GetThumbnailImage requires.
				return srcImg.GetThumbnailImage(newWidth, newHeight, () => { return false; }, System.IntPtr.Zero);
			}
			catch (Exception e)
			{
				// Any failure, such as an unreadable or non-image file, is logged and turned into
				// null.
				DebugLogger.WriteError(e);

				return null;
			}
		}

		private void EnsureLeaseTimes()
		{
			if (LeaseTimes.Any(lt => lt.Value == ProjectLeaseTime))
			{
				return;
			}

			// The list is rebuilt in value order inside the same collection instance, so anything
			// bound to LeaseTimes keeps receiving its change notifications.
			var leaseTimes = new List<LeaseTime>(LeaseTimes);
			leaseTimes.Add(new LeaseTime(ProjectLeaseTime, GetLeaseTimeText(ProjectLeaseTime)));
			LeaseTimes.Clear();
			foreach (var leaseTime in leaseTimes.OrderBy(lt => lt.Value))
			{
				LeaseTimes.Add(leaseTime);
			}
		}

		private IEnumerable<LeaseTime> SetupLeaseTimes()
		{
			// Preset choices in seconds, from Never (0) up to two days; each gets its text from
			// GetLeaseTimeText.
			return new[]
			{
				0, // 0 = Never (Forever)
				30 * 60, // 30 minutes
				60 * 60, // 1 hour
				2 * 60 * 60, // 2 hours
				3 * 60 * 60, // 3 hours
				4 * 60 * 60, // 4 hours
				6 * 60 * 60, // 6 hours
				8 * 60 * 60, // 8 hours
				12 * 60 * 60, // 12 hours
				24 * 60 * 60, // 1 day
				2 * 24 * 60 * 60 // 2 days
			}.Select(x => new LeaseTime(x, GetLeaseTimeText(x))).OrderBy(t => t.Value);
		}
		#endregion Methods
	}
}
