/*
 * Presents one process visualization definition as a labelled checkbox. Its checked state lives in
 * the definition's property named "IsChecked"; when that property is missing, reading gives false
 * and writing does nothing. Every write also sets the shared action item's IsOpen, so the dropdown
 * stays open.
 */
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Visualization3D.Ux;
using UX.LanviTix.ProcessLayer.Visualization3D.Views;

namespace UX.LanviTix.ProcessLayer.Visualization3D.ViewModels
{
	public class ProcessVisuCheckboxItem
	{
		private readonly IProcessVisuActionItem _actionItem;

		private readonly IProcessVisualizationDefinition _processVisuDefinition;

		public ProcessVisuCheckboxItem(IProcessVisualizationDefinition processVisuDefinition)
		{
			_processVisuDefinition = processVisuDefinition;
			_actionItem            = IoC.Get<IProcessVisuActionItem>();
			// Forces the definition on when a wrapper is built; AllProcesses builds the wrappers
			// once, on its first read.
			IsChecked              = true;
			// For a definition named "Weld", this gives "ProcessVisuView.ProcessVisuCheckboxItem
			// Weld".
			ApplyCommandId         = $"{nameof(ProcessVisuView)}.{nameof(ProcessVisuCheckboxItem)} {_processVisuDefinition.Name}";
		}

		public string ApplyCommandId { get; private set; }

		public bool IsChecked
		{
			get =>
				(bool)(_processVisuDefinition.Properties.FirstOrDefault(x => x.Name == "IsChecked")?.Value ?? false);
			set
			{
				// The lookup in the constructor can return null; in that case the write skips the
				// open-state update.
				if (_actionItem != null)
				{
					_actionItem.IsOpen = true;
				}

				var property = _processVisuDefinition.Properties.FirstOrDefault(x => x.Name == "IsChecked");
				// The property is written only when the new value differs from its current value.
				if (property != null && value != (bool)property.Value && _processVisuDefinition?.Properties != null)
				{
					property.Value = value;

					var isChecked = _processVisuDefinition?.Properties
					                        ?.FirstOrDefault(x => x.Name == "IsChecked");
					if (isChecked != null)
					{
						isChecked.Value = value;
					}
				}
			}
		}

		public string Label => _processVisuDefinition.Name;
	}
}
