/*
 * Read-only view model over the text of a config file. The text is read once from the object store
 * archive on first use. MAX_BASE and MAX_TOOL are then parsed from it with regular expressions,
 * and Base and Tool lists are built for indices 1 through each maximum, with every result cached.
 * The ICanSave members report the model as never dirty, and Save does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.RuntimeTools.ConfigDatViewer
{
	public class ConfigDatViewerViewModel : ICanSave
	{
		private readonly ConfigDatViewerComponent configDatViewerComponent;
		private readonly IExternalFile externalFile;

		private string configDat;

		private List<Base> bases;
		private int? maxBase;

		public ConfigDatViewerComponent ConfigDatViewerComponent
		{
			get
			{
				return this.configDatViewerComponent;
			}
		}

		public IExternalFile ExternalFile
		{
			get
			{
				return this.externalFile;
			}
		}

		public ConfigDatViewerViewModel(ConfigDatViewerComponent configDatViewerComponent, IExternalFile externalFile)
		{
			this.configDatViewerComponent = configDatViewerComponent;
			this.externalFile = externalFile;
		}

		private string ConfigDat
		{
			get
			{
				if (configDat == null)
				{
					// Later edits to the file are not seen, because the cached string is never
					// cleared.
					using (Stream stream = this.externalFile.GetArchiveFile(configDatViewerComponent.ObjectStore).OpenRead())
					using (StreamReader reader = new StreamReader(stream))
					{
						configDat = reader.ReadToEnd();
					}
				}
				return configDat;
			}
		}

		public List<Base> Bases
		{
			get
			{
				return bases ?? (bases = CreateBases());
			}
		}

		public int MaxBase
		{
			get
			{
				if (!maxBase.HasValue)
				{
					var regex = new Regex(@"(INT MAX_BASE=)(\d+)");
					// For example, "INT MAX_BASE=32" gives 32. If the declaration is missing, the
					// group value is empty and int.Parse throws a FormatException.
					maxBase = int.Parse(regex.Match(ConfigDat).Groups[2].Value);
				}
				return maxBase.Value;
			}
		}

		private List<Base> CreateBases()
		{
			var result = new List<Base>();
			// The indices are 1-based and inclusive, so a MaxBase of 3 yields Base 1, 2 and 3.
			// Each Base also gets this view model.
			for (int index = 1; index <= MaxBase; index++)
			{
				result.Add(new Base(ConfigDat, index, this));
			}
			return result;
		}

		private List<Tool> tools;
		private int? maxTool;

		public List<Tool> Tools
		{
			get
			{
				return tools ?? (tools = CreateTools());
			}
		}

		public int MaxTool
		{
			get
			{
				if (!maxTool.HasValue)
				{
					var regex = new Regex(@"(INT MAX_TOOL=)(\d+)");
					maxTool = int.Parse(regex.Match(ConfigDat).Groups[2].Value);
				}
				return maxTool.Value;
			}
		}

		private List<Tool> CreateTools()
		{
			var result = new List<Tool>();
			for (int index = 1; index <= MaxTool; index++)
			{
				result.Add(new Tool(ConfigDat, index));
			}
			return result;
		}

		#region ICanSave

		/// <summary>
		/// This event is never raised, which matches IsDirty always being false.
		/// </summary>
		public event EventHandler IsDirtyChanged;

		public bool IsDirty
		{
			get { return false; }
		}

		public void Save()
		{
		}

		#endregion
	}
}
