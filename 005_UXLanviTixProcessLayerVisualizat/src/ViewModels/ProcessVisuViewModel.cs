/*
 * A Caliburn Screen behind the process visualization dropdown. It lists each registered process
 * visualization definition as a checkbox item and exposes the all, none and selected modes. These
 * modes read and write the ProcessManipulator found in the container. The manipulator and the
 * action item are looked up lazily and cached. Each mode setter keeps the dropdown open and, when
 * the mode is switched on, asks the manipulator to UpdateAll.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Visualization3D.Ux;


namespace UX.LanviTix.ProcessLayer.Visualization3D.ViewModels
{
	public class ProcessVisuViewModel : Screen
	{
		/// <summary>
		/// Filled lazily by ActionItem; the constructor leaves it null.
		/// </summary>
		private Ux.IProcessVisuActionItem   _actionItem; // Singleton
		private ProcessManipulator _manipulator;
		private IList<ProcessVisuCheckboxItem> _allProcesses;

		[ImportingConstructor]
		public ProcessVisuViewModel()
		{
			// A plain auto-property: later changes raise no change notification.
			ToolTipVisibility = Visibility.Collapsed;
			_manipulator      = null;
			_actionItem       = null;
		}

		public IList<ProcessVisuCheckboxItem> AllProcesses
		{
			// Queries the container and builds the wrappers on the first read only, sorted by Label.
			// Each wrapper's constructor sets its definition's IsChecked to true, so later reads
			// keep the user's choice.
			get
			{
				if (_allProcesses != null)
				{
					return _allProcesses;
				}

				var myActions =
					IoC.GetAll<IProcessVisualizationDefinition>();
				var tmp = new List<ProcessVisuCheckboxItem>();
				foreach (var item in myActions)
				{
					tmp.Add(new ProcessVisuCheckboxItem(item));
				}


				// order list alphabetically
				return _allProcesses = tmp.OrderBy(x => x.Label).ToList();
			}
		}

		public bool IsProcessVisuAll
		{
			get => Manipulator.ProcessVisuModeAll;
			set
			{
				Manipulator.ProcessVisuModeAll = value;
				KeepMenueOpenAndUpdateManipulator(value);
			}
		}

		public bool IsProcessVisuNone
		{
			get => Manipulator.ProcessVisuModeNone;
			set
			{
				Manipulator.ProcessVisuModeNone = value;
				KeepMenueOpenAndUpdateManipulator(value);
				// Only this mode setter raises its own change notification; the other two setters
				// do not.
				NotifyOfPropertyChange(() => IsProcessVisuNone);
			}
		}

		public bool IsProcessVisuSelected
		{
			get => Manipulator.ProcessVisuModeSelected;
			set
			{
				Manipulator.ProcessVisuModeSelected = value;
				KeepMenueOpenAndUpdateManipulator(value);
			}
		}

		public Visibility ToolTipVisibility { get; set; }

		private IProcessVisuActionItem ActionItem
		{
			get
			{
				if (_actionItem == null)
				{
					// Looked up again on each read until the container returns an instance.
					_actionItem = IoC.Get<IProcessVisuActionItem>(null);
				}

				return _actionItem;
			}
		}

		private ProcessManipulator Manipulator
		{
			get
			{
				if (_manipulator == null)
				{
					// The result is null when no registered manipulator is a ProcessManipulator;
					// in that case the next read searches again.
					_manipulator = IoC.GetAll<TelveVo.Create3D.IManipulator>()
						.FirstOrDefault(x => x is ProcessManipulator) as ProcessManipulator;
				}

				return _manipulator;
			}
		}

		private void KeepMenueOpenAndUpdateManipulator(bool value)
		{
			if (ActionItem != null)
			{
				ActionItem.IsOpen = true;
			}

			// Switching a mode off leaves the manipulator's display as it is; only switching a
			// mode on triggers UpdateAll.
			if (value)
			{
				Manipulator.UpdateAll();
			}
		}
	}
}
