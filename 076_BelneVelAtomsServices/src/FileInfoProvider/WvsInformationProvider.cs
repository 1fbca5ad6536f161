/*
 * Reads the metadata of a .wvs solution into a WvsInformation and writes the editable parts back.
 * The instance path checks the file, opens an object store through the injected factory and
 * disposes it afterwards. In between it calls the static DoGetInformation, which copies solution
 * metadata, tool history and installed options into the result and builds its clipboard text last.
 * GetLoadingInformation returns an unfilled instance to show in the meantime. Save stores the
 * preview image and lease time as extended fields, then the description and title through the
 * solution metadata.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms.Device;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace BelneVel.AtomsServices.FileInfoProvider
{
	public class WvsInformationProvider : IInformationProvider
	{
		/// <summary>
		/// Opens an object store for a solution file; the store it returns is disposed by
		/// DoGetInformation after a single read.
		/// </summary>
		private readonly Func<System.IO.FileInfo, IObjectStore> getObjectStore;

		public WvsInformationProvider(Func<System.IO.FileInfo, IObjectStore> getObjectStore)
		{
			this.getObjectStore = getObjectStore;
            FileExtension = ".wvs";
			RegistryToolName = "WorkVisualSolution.wvs";
		}

		public string FileExtension { get; private set; }

		public string RegistryToolName { get; private set; }

		public IInformation GetInformation(string filePath)
		{
			return DoGetInformation(filePath, Thread.CurrentThread.CurrentCulture);
		}

		public IInformation GetLoadingInformation(string filePath)
		{
			System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
			// Only the title and FileInfo hold real values; every other field keeps the
			// constructor's loading text.
			return new WvsInformation()
				   {
					WindowTitle = string.Format("{0} {1}", fileInfo.Name, Resources.WindowTitle),
					FileInfo = fileInfo
				};
		}

		/// <summary>
		/// This is used for wvs files, that are not open in Office (not locked).
		/// 
		/// For this class we don't want to use the AddOn.
		/// That way it can also be tested with the standard Syritia app.
		/// No Services without supported objects are loaded, thats the reason why we cant use the correct service, but just the interface
		/// 
		/// </summary>
		public static IInformation DoGetInformation(CultureInfo cultureInfo, IObjectStore objectStore, bool canSaveData = false)
		{
			WvsInformation result = new WvsInformation();
			// The solution's connection string is taken as the file path for the size, name and
			// title.
			result.FileInfo = new System.IO.FileInfo(objectStore.Solution.ConnectionString);
			result.Title = Path.GetFileName(objectStore.Solution.ConnectionString);

			var solutionInfo = SolutionInfoServiceAccess.GetSolutionInfo(objectStore);

			result.Name = Path.GetFileNameWithoutExtension(objectStore.Solution.ConnectionString);
			result.Description = solutionInfo.Description;
			
			// The fallback applies only to read-only views, so an editable description starts
			// empty and Save does not write the placeholder back.
			if (!canSaveData && string.IsNullOrEmpty(result.Description))
			{
				result.Description = Resources.NoDescriptionAvailable;
			}

			result.CanSaveData = canSaveData;

			result.Version = SolutionMetadataManager.GetSolutionVersion(solutionInfo).ToString();
			result.Base64Image = SolutionMetadataManager.GetExtendedInfoField(solutionInfo, SolutionMetadataManager.PredefinedFields.SolutionPreviewImage);

			int leaseTime;
			// A missing or non-numeric field becomes 0, shown as Never; a value outside the
			// presets is added to the selectable list by the ProjectLeaseTime setter.
			if (!int.TryParse(SolutionMetadataManager.GetExtendedInfoField(solutionInfo, SolutionMetadataManager.PredefinedFields.ProjectLeaseTime), out leaseTime))
			{
				leaseTime = 0;
			}
			result.ProjectLeaseTime = leaseTime;
			result.CreationTool = SolutionMetadataManager.GetCreatingToolInformation(solutionInfo, cultureInfo);

			if (string.IsNullOrEmpty(result.CreationTool))
			{
				result.CreationTool = Resources.NoToolInformationAvailable;
			}
			else
			{
				result.CreationToolSpecified = true;
			}

			// Clearing removes the constructor's loading placeholder before the real entries are
			// added; the same holds for Options below.
			result.ModificationTools.Clear();
			//Add sorted by DateTime
			foreach (string s in SolutionMetadataManager.GetEditingToolModificationInformation(solutionInfo).OrderBy(m => m.DateTime).Select((modification) => SolutionMetadataManager.FormatModificationToolDate(modification, cultureInfo)))
			{
				result.ModificationTools.Add(s);
			}

			if (!result.ModificationTools.Any())
			{
				result.ModificationTools.Add(Resources.NoToolInformationAvailable);
			}

			result.WindowTitle = String.Format("{0} {1}", result.FileInfo.Name, Resources.WindowTitle);

			result.Options.Clear();
			result.Options.AddRange(GetInstalledOptions(objectStore));

			// Must run last, because the clipboard text reads every field filled above.
			FillClipboardText(result);
			return result;
		}

		public static void Save(IObjectStore objectStore, WvsInformation info)
		{
			if (info != null)
			{
                SolutionMetadataManager.SetExtendedInfoField(objectStore.Solution, SolutionMetadataManager.PredefinedFields.SolutionPreviewImage, info.Base64Image, true);
                SolutionMetadataManager.SetExtendedInfoField(objectStore.Solution, SolutionMetadataManager.PredefinedFields.ProjectLeaseTime, info.ProjectLeaseTime.ToString(), true);
                // The metadata is fetched again by connection string, and the description and
                // title are written through it and saved.
                var solutionInfo = ((ISolutionInfoService)objectStore.Solution).GetMetadata(objectStore.Solution.ConnectionString);
                solutionInfo.Description = info.Description;
                solutionInfo.Title = info.Title;
                solutionInfo.Save();
			}
		}

		private static void FillClipboardText(WvsInformation information)
		{
			var builder = new System.Text.StringBuilder();

			// Starts with the file name, path and size, followed by one line per project field.
			builder.Append(information.FileInfo.GetCommonFileInfo());
			builder.AppendLine(string.Format("{0} {1}", Resources.ProjectName, information.Name));
			builder.AppendLine(string.Format("{0} {1}", Resources.ProjectVersion, information.Version));

			// Empty fields are left out; after DoGetInformation the creation tool and modification
			// list hold at least a fallback text, so those lines appear.
			if (!string.IsNullOrEmpty(information.Description))
			{
				builder.AppendLine(String.Format("{0} {1}", Resources.Description, information.Description));
			}

			if (!String.IsNullOrEmpty(information.CreationTool))
			{
				builder.AppendLine(String.Format("{0} {1}", Resources.CreatedWith, information.CreationTool));
			}

			if (information.ModificationTools.Any())
			{
				builder.AppendLine(String.Format("{0} {1}", Resources.ModifiedWith, string.Join(", ", information.ModificationTools)));
			}

			// Options is empty when the cell has no device controller list, and the line is then
			// skipped.
			if (information.Options != null && information.Options.Any())
			{
				builder.AppendLine(String.Format("{0} {1}", Resources.OptionPackagesText, string.Join(", ", information.Options.ToArray())));
			}

			builder.AppendLine(string.Format("{0} {1}", Resources.ProjectLeaseTime, WvsInformation.GetLeaseTimeText(information.ProjectLeaseTime)));

			information.ClipboardText = builder.ToString();
		}

		public IInformation DoGetInformation(string filePath, CultureInfo cultureInfo)
		{
			// Null is returned for an empty path or a missing file, before any object store is
			// opened.
			if (string.IsNullOrEmpty(filePath))
			{
				return null;
			}

			if (!File.Exists(filePath))
			{
				return null;
			}

			using (IObjectStore objectStore = this.getObjectStore(new System.IO.FileInfo(filePath)))
			{
				// canSaveData is false here, so this path yields a read-only view.
				return DoGetInformation(cultureInfo, objectStore, canSaveData: false);
			}
		}

		private static IEnumerable<string> GetInstalledOptions(IObjectStore objectStore)
		{
			AtomsServicesComponent atomsServicesComponent = new AtomsServicesComponent(objectStore);

			// A null controller list gives an empty result, whereas controllers with no options
			// give a single NoOptionAvailable entry.
			IDomainObjectList<IDeviceController> deviceControllers = atomsServicesComponent.TheCell.DeviceControllers;
			if (deviceControllers == null)
			{
				return new List<string>();
			}

			List<IOptionDescription> options = new List<IOptionDescription>();
			foreach (IDeviceController deviceController in deviceControllers)
			{
				options.AddRange(deviceController.Options);
			}

			if (options.Any())
			{
				return FileInfoHelper.BuildOptionsNameAndVersion(options);
			}

			return new List<string> { Resources.NoOptionAvailable };
		}
	}
}
