using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.Dialogs
{
	/// <summary>
	/// About Box for the application
	/// </summary>
	public partial class AboutBox : Form
	{		
		/// <summary>
		/// Creates the about box
		/// </summary>
		public AboutBox()
		{
			// Makes date formatting in this thread follow the UI language, so the build time below
			// matches the dialog text. The change stays on the thread after the dialog closes.
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;

			InitializeComponent();

			InitLabels();
			InitOptions();
			// Must run after InitOptions, because it only adds its entry when no package row was
			// added.
			AddNoOptionsText();

			// Sized after the rows exist, so the column fits the longest entry text.
			columnHeaderName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
		}

		/// <summary>
		/// overrides the formular paint to draw the application icon on the left
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);

			// Drawn after the base paint, so the icon sits on top of the background, 15 pixels
			// from the top-left corner.
			e.Graphics.DrawIcon(BrisaLio.Properties.Resources.wvApp, 15, 15);
		}


		/// <summary>
		/// overrides the OnClose function to dispose the content of the image list
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosed(EventArgs e)
		{
			// Failures are swallowed so every image is tried and base.OnClosed still runs.
			foreach (Object obj in imageListOptionsIcons.Images)
			{
				try
				{
					if (obj is System.IDisposable)
					{
						(obj as System.IDisposable).Dispose();
					}
				}
				catch
				{
				}
			}

			base.OnClosed(e);
		}

		/// <summary>
		/// Add text to List View if no options are installed
		/// </summary>
		private void AddNoOptionsText()
		{
			if (listViewOptions.Items.Count > 0)
			{
				return;
			}

			var itemToAdd = new ListViewItem(Properties.Resources.NoOptionsInstalled);

			listViewOptions.Items.Add(itemToAdd);
		}

		/// <summary>
		/// Initializes the Labels of the AboutBox
		/// </summary>
		private void InitLabels()
		{
			// Company info
			labelCompanyInfo.Text = "Example Robotics Ltd.".ReplaceRoboterWithDeutschland();


			labelProductName.Text = "WorkVisual 8.0";
			labelProductVersion.Text = "V8.0.0_Build5117 pink";

			// The "u" pattern requires the form yyyy-MM-dd HH:mm:ssZ. A mismatch throws from the
			// constructor.
			var buildTime = DateTime.ParseExact("2025-02-12 07:29:44Z", "u", null);
			// "f" gives the long date plus short time of the culture set in the constructor.
			labelBuildTime.Text = string.Format("{0} {1}", Properties.Resources.BuildTime, buildTime.ToString("f"));

			// Copyright
			labelCopyright.Text = "(c)2025 Example Robotics Ltd.".ReplaceRoboterWithDeutschland();

			// License
			linkLabelLicenseTerms.Enabled = AFApplicationCore.LicenseAgreement.LicenseAgreement.IsLicenseFileAvailable();

			// Window text
			this.Text += " " + labelProductName.Text;
		}

		/// <summary>
		/// Initializes the Option items and adds them to the list view
		/// </summary>
		private void InitOptions()
		{
			// Starts empty so the count checked by AddNoOptionsText reflects only installed
			// packages.
			listViewOptions.Items.Clear();

			// get current installed version information
			foreach (LandaliaOptionPackage package in OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.Installed))
			{
				string iconPath;

				try
				{
					iconPath = package.ImagePath;
					if (package.ImagePath.EndsWith(".png") && !System.IO.File.Exists(iconPath))
					{
						iconPath = System.IO.Path.ChangeExtension(package.ImagePath, ".ico");
						using (var picture = System.Drawing.Image.FromFile(package.ImagePath))
						{
							picture.Save(iconPath, System.Drawing.Imaging.ImageFormat.Icon);
						}
					}
				}
				catch (Exception)
				{
					// ignore error, show info entry without image 
					iconPath = string.Empty;
				}

				// Build is passed empty, so the version text gets no extra suffix. The tooltip
				// shows the package Name.
				AddOptionInfo(package.DisplayName, package.Version.ToString(), string.Empty, iconPath, package.Name);
			}
		}

		/// <summary>
		/// Adds a single option to the option info list
		/// </summary>
		/// <param name="displayName">the displayname of the option</param>
		/// <param name="version">the version number</param>
		/// <param name="build">additional version information</param>
		/// <param name="imagePath">path to an image</param>
		/// <param name="toolTipText">tooltip text</param>
		private void AddOptionInfo(string displayName, string version, string build, string imagePath, string toolTipText)
		{
			// -1 means no icon; the row is then added without an ImageIndex.
			var imageListIndex = -1;
			if (!string.IsNullOrEmpty(imagePath))
			{
				try
				{
					var key = displayName + version;

					if (!imageListOptionsIcons.Images.ContainsKey(key))
					{
						imageListOptionsIcons.Images.Add(key, System.Drawing.Image.FromFile(imagePath));
					}
					// Looked up by key rather than taken from the count, so an already present key
					// also resolves.
					imageListIndex = imageListOptionsIcons.Images.IndexOfKey(key);
				}
				catch (Exception e)
				{
					// A failed load is only logged; the row is still added, without an icon.
					DebugLogger.WriteError(e);
				}
			}

			// Generates i.e "Debug Commands (V3.0.4.5)"	
			var textForDisplay = " " + displayName;
			if (!string.IsNullOrEmpty(version))
			{
				textForDisplay += string.Format(" (V{0}{1})",
					version,
					string.IsNullOrEmpty(build) ? string.Empty : "." + build);
			}

			// Create item and add to list
			var itemToAdd = new ListViewItem(textForDisplay)
			{
				ToolTipText = toolTipText
			};

			if (imageListIndex != -1)
			{
				itemToAdd.ImageIndex = imageListIndex;
			}

			// The list sorts ascending, so the row position follows its text, not insertion order.
			listViewOptions.Items.Add(itemToAdd);
		}

		/// <summary>
		/// Catches the Link label which is assigned to the company web site
		/// </summary>
		/// <param name="sender">not used</param>
		/// <param name="e">not used</param>
		private void OnLinkLabelCompanyWebLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				VisitLink();
			}
			catch (Exception)
			{
				// Any failure from opening the link ends here instead of propagating out of the
				// click.
				MessageBox.Show("Unable to open link that was clicked.");
			}
		}

		/// <summary>
		/// open the link in the link label with the default browser
		/// </summary>
		private void VisitLink()
		{
			// Change the color of the link text by setting LinkVisited
			// to true.
			linkLabelCompanyWeb.LinkVisited = true;
			// Call the Process.Start method to open the default browser
			// with a URL:
			Process.Start(linkLabelCompanyWeb.Text);
		}

		/// <summary>
		/// Only reachable when the link was enabled in InitLabels, i.e. a license file was
		/// available.
		/// </summary>
		private void OnLicenseTermsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AFApplicationCore.LicenseAgreement.LicenseAgreement.ShowLicenseAgreement();
		}
	}
}
