/*
 * Adds a replacement NGDecouple.xml config file to the MADA file model only when the controller's
 * coupling groups differ from those saved by the last generation. The saved state is a ";
 * "-separated list of group IDs stored under a controller property. GenerationRequired compares
 * that list with the groups computed from the controller's active kinematic machines. After adding
 * the file, the current IDs are written back through OnPersistGroupIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syritia.ObjectStore.DomainObjects;
using Landalia.MachineConfig;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
	public class NgDecoupleFileGenerator : MadaFileGenerator
	{
		internal const string PersistedCouplingGroups = "Mada/PersistedCouplingGroups";
		private Action<string> onPersistGroupIds;

		public NgDecoupleFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext)
			: base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
		{
		}

		public Action<string> OnPersistGroupIds
		{
			get
			{
				// By default the IDs are stored on the controller inside an object-store
				// transaction. The internal setter lets another action replace this.
				return this.onPersistGroupIds ?? (this.onPersistGroupIds = s =>
				{
					using(var transaction = new OsTrans(this.DeviceController))
					{
						this.DeviceController.PropertiesRoot.SetValue(PersistedCouplingGroups, s);
						transaction.EndUpdate();
					}
				});
			}
			internal set
			{
				this.onPersistGroupIds = value;
			}
		}

		public void GenerateFile()
		{
			if(this.GenerationRequired())
			{
				var manifest = new ExternalFileManifest
				{
					ElementType = "Config",
					ActionParameter = @"Config:\User\Common\PersistPC\NGDecouple.xml",
					AdditionType = ExternalFileAdditionType.Replace,
				};

				var ngDecouple = new NgDecoupleFile
				{
					Manifest = manifest,
				};

				this.MadaFileModel.AddFile(ngDecouple);

				// Saving happens after AddFile, so the stored IDs describe the file just added.
				this.SaveCouplingGroupIds();

				Logger.Info("Generated NGDecouple.xml for {0} successfully", this.DeviceController.DisplayName);
			}
			else
			{
				Logger.Info("Skipped generation of NGDecouple.xml for {0} because nothing has changed in coupling group configuration", this.DeviceController.DisplayName);
			}
		}

		/// <summary>
		/// Returns true when nothing has been saved yet, when any current group ID is not in the
		/// saved list, or when saved IDs remain unmatched. For example, saved "g1; g2" against
		/// current g1 leaves g2 over, so the result is true.
		/// </summary>
		internal bool GenerationRequired()
		{
			var persistedGroupIds = this.DeviceController.PropertiesRoot.GetValue<string>(PersistedCouplingGroups);
			if(persistedGroupIds == null)
			{
				return true;
			}

			var persistedIds = SplitGuids(persistedGroupIds);

			var kinematicMachines = this.DeviceController.ActiveDevices.OfType<IKinematicMachine>();
			var couplingGroups = this.MadaServices.GetCouplingGroups(kinematicMachines);
			foreach(var group in couplingGroups)
			{
				if(persistedIds.Contains(group.GroupId))
				{
					// Remove drops only one occurrence, so a duplicated saved ID needs a matching
					// number of groups.
					persistedIds.Remove(group.GroupId);
				}
				else
				{
					return true;
				}
			}
			return persistedIds.Any();
		}
		
		private void SaveCouplingGroupIds()
		{
			var builder = new StringBuilder();
			var kinematicMachines = this.DeviceController.ActiveDevices.OfType<IKinematicMachine>();
			var couplingGroups = this.MadaServices.GetCouplingGroups(kinematicMachines);
			foreach(var group in couplingGroups)
			{
				builder.Append(group.GroupId);
				builder.Append("; ");
			}
			// TrimEnd strips the final "; ", e.g. "g1; g2; " becomes "g1; g2". With no groups an
			// empty string is saved; it splits to an empty list, so the next run skips generation
			// until groups appear.
			var guidsWithoutLastDelimiter = builder.ToString().TrimEnd(' ', ';');
			this.OnPersistGroupIds(guidsWithoutLastDelimiter);
		}

		/// <summary>
		/// Splits on ';' and trims spaces, dropping empty pieces, so "g1; g2" and "g1;g2;" both
		/// give g1, g2.
		/// </summary>
		private IList<string> SplitGuids(string value)
		{
			var guildList = new List<string>();
			foreach(var guide in value.Split(new[] { ';' }))
			{
				var trimmed = guide.Trim(' ');
				if(!string.IsNullOrEmpty(trimmed))
				{
					guildList.Add(trimmed);
				}
			}
			return guildList;
		}
	}
}
