/*
 * Root model of the import diff tree. Each GetChildren call sorts the non-filtered
 * ParseResult.ReadValues into up to five top-level rows by key. The rows appear in a fixed order:
 * cell spaces, tools, monitoring spaces, global parameters, unknown. Empty groups get no row. The
 * rows are built fresh with a null parent, and they build their whole subtrees in their
 * constructors. ShowOnlyDiffs is only stored here and announced through PropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.XmlImport.DiffViewModel.DiffTreeNodes;
using BelneVel.Controls.TreeList;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.XmlImport.DiffViewModel
{
	public class DiffViewModelBase : ITreeModel
	{
		private readonly ParseResult data;
		/// <summary>
		/// Backing field for ShowOnlyDiffs.
		/// </summary>
		private bool showOnlyDiffs;

		public DiffViewModelBase(ParseResult data, IIndexedResourceAccessor resources, IXmlImportParameterSet xmlImportParameterSet)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			
			if (resources == null)
			{
				throw new ArgumentNullException("resources");
			}

			if (xmlImportParameterSet == null)
			{
				throw new ArgumentNullException("xmlImportParameterSet");
			}

			Resources = resources;
			XmlImportParameterSet = xmlImportParameterSet;
			this.data = data;
		}
		
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The parent argument is ignored. Every call rebuilds all top-level rows and their
		/// subtrees from the data, so rows from an earlier call are not reused.
		/// </summary>
		public IEnumerable GetChildren(object parent)
		{
			var toolEntries = new List<KeyValuePair<string, ParseResult.ParseEntry>>();
			var cellSpaceEntries = new List<KeyValuePair<string, ParseResult.ParseEntry>>();
			var sopGlobalsEntries = new List<KeyValuePair<string, ParseResult.ParseEntry>>();
			var reducedVelocities = new List<KeyValuePair<string, ParseResult.ParseEntry>>();
			var unknownEntries = new List<KeyValuePair<string, ParseResult.ParseEntry>>();

			foreach (var keyValuePair in data.ReadValues)
			{
				// Filtered entries are dropped before routing, so no row ever shows them.
				if (keyValuePair.Value.EqualityType == EqualityType.Filtered)
				{
					continue;
				}

				// The tests run in order and the first match wins. A key starting with
				// "RangeMonitoring" goes to the monitoring spaces even if it also matches the
				// reduced-velocity regex.
				if (keyValuePair.Key.StartsWith("Tool"))
				{
					toolEntries.Add(keyValuePair);
				}
				else if (keyValuePair.Key.StartsWith("CellSpace"))
				{
					cellSpaceEntries.Add(keyValuePair);
				}
				else if (keyValuePair.Key.StartsWith("RangeMonitoring"))
				{
					sopGlobalsEntries.Add(keyValuePair);
				}
				else if (XmlImportParameterSet.ReducedVelocityParameter.ReducedVelocitiesRegex.IsMatch(keyValuePair.Key)
				    || keyValuePair.Key.Equals(XmlImportParameterSet.SopGlobalParameter.MasteringInputId, StringComparison.InvariantCultureIgnoreCase))
				{
					reducedVelocities.Add(keyValuePair);
				}
				else
				{
					unknownEntries.Add(keyValuePair);
				}
			}

			var treeViewChildren = new List<DiffTreeNodes.TreeNode>();

			if (cellSpaceEntries.Count > 0)
			{
				// A null parent makes these rows top-level, so their constructor's notification to
				// a parent is skipped.
				treeViewChildren.Add(new CellSpacesNode(null, cellSpaceEntries, Resources, XmlImportParameterSet));
			}

			if (toolEntries.Count > 0)
			{
				treeViewChildren.Add(new ToolsNode(null, toolEntries, Resources, XmlImportParameterSet));
			}

			if (sopGlobalsEntries.Count > 0)
			{
				treeViewChildren.Add(new WorkSpacesNode(null, sopGlobalsEntries, Resources, XmlImportParameterSet));
			}

			if (reducedVelocities.Count > 0)
			{
				treeViewChildren.Add(new GlobalParametersNode(null, reducedVelocities, Resources, XmlImportParameterSet));
			}
			
			if (unknownEntries.Count > 0)
			{
				treeViewChildren.Add(new UnknownNode(null, unknownEntries, Resources, XmlImportParameterSet));
			}

			return treeViewChildren;
		}

		/// <summary>
		/// A tree node answers for itself. A null parent stands for the root, which always reports
		/// children even when GetChildren would return an empty list. Any other object reports
		/// none.
		/// </summary>
		public bool HasChildren(object parent)
		{
			if (parent is ITreeModel model)
			{
				return model.HasChildren(parent);
			}

			return parent == null;
		}

		public string DisplayName
		{
			// The root has no title of its own.
			get { return string.Empty; }
		}

		public IIndexedResourceAccessor Resources { get; }

		public bool ShowOnlyDiffs
		{
			get
			{
				return showOnlyDiffs;
			}
			set
			{
				// Setting the same value raises no notification.
				if (showOnlyDiffs == value)
				{
					return;
				}
				
				showOnlyDiffs = value;
				OnPropertyChanged("ShowOnlyDiffs");
			}
		}

		public IXmlImportParameterSet XmlImportParameterSet { get; }

		public void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}
	}
}
