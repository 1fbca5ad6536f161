/*
 * Supplies default controller program text and directories for a robot component, exported through
 * MEF as IDefaultProgramProvider. The constructor builds a file provider from two zip archives
 * located beside the executing assembly. Each request finds the robot's device controller through
 * the WoVDeviceControllerSystemPath property and uses its firmware type and version to choose the
 * template. The template's module name is then replaced with the requested name. Every request
 * needs an open project, or it throws InvalidOperationException.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Landalia.ControllerFiles;
using LanviTix.ObjectStoreMagic.Contracts;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using TelveVo.Create3D;

namespace LanviTix.ObjectStoreMagic
{
	[Export(typeof(IDefaultProgramProvider))]
	public class WorkVisualDefaultProgramProvider : IDefaultProgramProvider
	{
		private readonly IProjectIntegration projectIntegration;

		/// <summary>
		/// Assigned only when the assembly directory is known.
		/// </summary>
		private readonly IDefaultFileProvider provider;

		[ImportingConstructor]
		public WorkVisualDefaultProgramProvider([Import] IProjectIntegration projectIntegration)
		{
			this.projectIntegration = projectIntegration ?? throw new ArgumentNullException(nameof(projectIntegration));

			var assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			if (assemblyLocation != null)
			{
				provider = new FileProviderBuilder()
					   .WithKssFiles(Path.Combine(assemblyLocation, "KRCDefaultFiles.zip"))
					   .WithVssFiles(Path.Combine(assemblyLocation, "VKRCDefaultFiles.zip"))
					   .Done();
			}
		}

		/// <summary>
		/// The directory is selected by the firmware type name and firmware version of the robot's
		/// controller.
		/// </summary>
		public IControllerDirectory GetControllerFiles(ISimComponent robot, string path)
		{
			return provider.GetDirectory(path, GetControllerType(robot).ToString(), GetControllerVersion(robot));
		}

		/// <summary>
		/// Each template read resolves the controller again, so one call performs both lookups
		/// twice.
		/// </summary>
		public void GetDefaultProgram(ISimComponent robot, string programName, out string srcContent, out string datContent)
		{
			srcContent = ReplaceModuleName(GetFileContent(@"Template:/vorgabe.src", robot), programName);
			datContent = ReplaceModuleName(GetFileContent(@"Template:/vorgabe.dat", robot), programName);
		}

		public void GetDefaultSubmit(ISimComponent robot, string submitName, out string srcContent)
		{
			srcContent = ReplaceModuleName(GetFileContent(@"Template:/submit.sub", robot), submitName);
		}

		private static string GetContent(Stream stream)
		{
			using (var sr = new StreamReader(stream))
			{
				return sr.ReadToEnd();
			}
		}

		/// <summary>
		/// Renames the module on each line that starts with DEF or DEFDAT, in any case, followed by
		/// whitespace and a word. Everything around the name is kept. For example, with name
		/// "Weld", "DEF vorgabe( )" becomes "DEF Weld( )". Because of Multiline, every matching
		/// line is changed, not only the first.
		/// </summary>
		private static string ReplaceModuleName(string content, string name)
		{
			return Regex.Replace(
				content,
				@"^(DEF|DEFDAT)\s+(?<ModuleName>\w+)",
				m =>
				{
					var modName = m.Groups["ModuleName"];
					// Group.Index is an offset into the whole content, so subtracting m.Index
					// gives the name's offset inside the match.
					return m.Value.Substring(0, modName.Index - m.Index) + name + m.Value.Substring((modName.Index - m.Index) + modName.Length);
				},
				RegexOptions.Multiline | RegexOptions.IgnoreCase);
		}

		/// <summary>
		/// Fails with InvalidOperationException when no project is open or the component has no
		/// linked device controller; GetControllerVersion applies the same checks.
		/// </summary>
		private ControllerFirmwareType GetControllerType(ISimComponent component)
		{
			if (!projectIntegration.IsProjectOpen)
			{
				throw new InvalidOperationException("Could not aquire controller information for component " + component.Name + ". WorkVisual project is not initialized.");
			}

			var deviceController = component.GetDomainObject<BelneVel.Atoms.Device.IDeviceController>("WoVDeviceControllerSystemPath");
			if (deviceController == null)
			{
				throw new InvalidOperationException("Could not aquire controller information for component " + component.Name + ".");
			}

			return deviceController.GetControllerFirmwareType();
		}

		private Version GetControllerVersion(ISimComponent component)
		{
			if (!projectIntegration.IsProjectOpen)
			{
				throw new InvalidOperationException("Could not aquire controller information for component " + component.Name + ". WorkVisual project is not initialized.");
			}

			var deviceController = component.GetDomainObject<BelneVel.Atoms.Device.IDeviceController>("WoVDeviceControllerSystemPath");
			if (deviceController == null)
			{
				throw new InvalidOperationException("Could not aquire controller information for component " + component.Name + ".");
			}

			return deviceController.GetFirmwareVersion();
		}

		/// <summary>
		/// A missing template raises FileNotFoundException carrying its path. The stream is
		/// disposed only after the whole text has been read.
		/// </summary>
		private string GetFileContent(string path, ISimComponent component)
		{
			IControllerFile file = provider.GetFile(path, GetControllerType(component).ToString(), GetControllerVersion(component));
			if (file == null)
			{
				throw new FileNotFoundException("Could not find the template file", path);
			}

			using (Stream stream = file.OpenRead())
			{
				return GetContent(stream);
			}
		}
	}
}
