using System;
using System.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.PriviVik.Components.Kop;
using BelneVel.PriviVik.DataContracts;
using BelneVel.PriviVik.Resources;
using Xunit;

namespace AtomsServices.Tests
{
	/// <summary>
	/// PriviVik reads an option package (.kop) that a user opens from a folder of their own.
	/// </summary>
	public class KopPackageTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "KopPackageTests" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// A manual package (no catalog inside) kept in a folder whose name contains ".acz" is shown as a manual
		/// package without tool information, and the folder's files stay where they are.
		/// </summary>
		[Fact]
		public void ManualPackageInAFolderNamedAczIsShownAndTheFolderIsKept()
		{
			var packages = Directory.CreateDirectory(Path.Combine(this.folder, "Options.acz")).FullName;
			var notes = Path.Combine(packages, "notes.txt");
			File.WriteAllText(notes, "keep me");
			var package = Path.Combine(packages, "Gripper.kop");
			using (var zip = new ZipFile(package))
			{
				zip.AddEntry("Version.ini", "Option=Gripper\r\nVersion=1.0\r\nBuild=7\r\n");
				zip.Save();
			}

			// What KopInformationProvider.GetInformation reads from the package; the clipboard text it builds afterwards
			// goes through WPF, which Mono cannot load.
			var information = new KopInformation();
			using (var zip = ZipFile.Read(package))
			{
				new KopFileInformationProvider().FillKopInformation(zip, information);
			}

			Assert.Equal(OptionType.Manual, information.Type);
			Assert.Equal(Resources.NoToolInformationAvailable, information.CreationTool);
			Assert.True(File.Exists(notes));
			Assert.True(File.Exists(package));
		}
	}
}
