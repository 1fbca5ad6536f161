/*
 * Adds the hidden sync mark text field and, unless the movement is a spline on a fold, a hidden
 * arrow label to the inline form, then registers them in the element repository. Execute runs the
 * three steps in order because RegisterElements adds the fields that the first two steps fill.
 * Edits to the text field are written into the current sync setting's SyncMark and pushed to the
 * sync UI updater.
 */
using Syritia.Components;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.EventArgs;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.Core;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;
using System;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
	public class SyncLabelAddAction : IIlfModifyAction
	{
		private readonly IIlfElementRepository elementRepository;

		private readonly IInlineForm inlineForm;

		private readonly IServiceProvider serviceProvider;

		private readonly IIlfInformationFacade ilfInfoFacade;

		private readonly ISyncSettingManager syncSettingManager;

		private readonly ISyncUiUpdater syncUiUpdater;

		private IAuthorizationService authService;

		private IInlineFormTextField ilfSyncLabel;

		private IInlineFormElement label;

		/// <summary>
		/// The service is resolved from the service provider on first use and kept in the field
		/// afterwards.
		/// </summary>
		private IAuthorizationService AuthService => authService ?? (authService = serviceProvider.GetEssentialService<IAuthorizationService>());

		public SyncLabelAddAction(ISyncSettingManager syncSettingManager, IInlineForm inlineForm, IIlfElementRepository elementRepository, ISyncUiUpdater syncUiUpdater, IServiceProvider serviceProvider, IIlfInformationFacade ilfInfoFacade)
		{
			this.syncSettingManager = syncSettingManager;
			this.inlineForm = inlineForm;
			this.elementRepository = elementRepository;
			this.syncUiUpdater = syncUiUpdater;
			this.serviceProvider = serviceProvider;
			this.ilfInfoFacade = ilfInfoFacade;
		}

		public void Execute()
		{
			CreateSyncLabel();
			CreateArrowLabel();
			RegisterElements();
		}

		private void CreateArrowLabel()
		{
			// A real arrow label is created for non-spline movements and for splines not on a
			// fold; a spline on a fold gets a placeholder instead.
			if (!(ilfInfoFacade.MovementBase is SplineBase) || !((SplineBase)ilfInfoFacade.MovementBase).IsOnSplineFold)
			{
				label = inlineForm.AddLabel("SyncArrowLabel", "->");
				label.IsVisible = false;
				label.Id = "SyncArrowLabel";
				label.Translate = false;
			}
			else
			{
				// The placeholder is added directly and label stays null, so RegisterElements
				// skips it while the repository still holds an element with the id SyncArrowLabel.
				elementRepository.AddElements(new DummyInlineFormElement("SyncArrowLabel"));
			}
		}

		private void CreateSyncLabel()
		{
			ilfSyncLabel = inlineForm.AddTextField("Sync", string.Empty);
			ilfSyncLabel.Label = "Sync=";
			// The field accepts at most 24 characters, and the pattern allows only word
			// characters, so "Mark_1" passes while "Mark-1" does not; the empty string also
			// matches.
			ilfSyncLabel.MaxLength = 24;
			ilfSyncLabel.InputPattern = "^\\w*$";
			ilfSyncLabel.IsVisible = false;
			// Without the RoboTeamILF right the field is disabled and carries the no-rights help
			// key; with the right, the help key is empty.
			ilfSyncLabel.IsEnabled = AuthService.HasRight("RoboTeamILF");
			ilfSyncLabel.DisabledHelpTextKey = (ilfSyncLabel.IsEnabled ? "" : "TechHandler#NoRightsToChangeRoboTeamSettings");
			ilfSyncLabel.Id = "SyncLabel";
			ilfSyncLabel.Translate = false;
			ilfSyncLabel.ElementChanged += OnsyncLabelChanged;
		}

		private void OnsyncLabelChanged(object sender, ElementChangedEventArgs<string> e)
		{
			// The new text becomes the sync mark unchanged, and the UI updater then receives the
			// whole current setting.
			syncSettingManager.ActualSyncSetting.SyncMark = e.NewValue;
			syncUiUpdater.SetSyncMark(syncSettingManager.ActualSyncSetting);
		}

		private void RegisterElements()
		{
			elementRepository.AddElements(ilfSyncLabel);
			if (label != null)
			{
				elementRepository.AddElements(label);
			}
		}
	}
}
