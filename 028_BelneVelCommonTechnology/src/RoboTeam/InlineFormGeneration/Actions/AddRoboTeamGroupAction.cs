/*
 * Builds the synchronisation part of a robot-team inline form. It takes one of two layouts, chosen
 * by team size, spline fold state and the user's "RoboTeamILF" right. The first layout is a hidden
 * label showing the sync list, plus one placeholder element per member. The second is a hidden,
 * disabled parameter-list button holding a group with one bool field per team member. Execute must
 * create before it registers, because CreateRoboTeamGroup fills the button, group and label fields
 * that RegisterElements then reads. Toggling a member's bool field synchronises or resets that
 * robot through the sync setting manager and pushes the new list to the UI updater.
 */
using System;
using System.Linq;
using Syritia.Components;
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.EventArgs;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.Core;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public class AddRoboTeamGroupAction : IIlfModifyAction
    {
        readonly IIlfElementRepository elementRepository;
        readonly IIlfInformationFacade ilfInfoFacade;
        readonly IInlineForm inlineForm;
        readonly IServiceProvider serviceProvider;
        readonly ISyncSettingManager syncSettingManager;
        readonly ISyncUiUpdater syncUiUpdater;
        /// <summary>
        /// Resolved lazily on first use through AuthService and then reused.
        /// </summary>
        IAuthorizationService authService;
        /// <summary>
        /// After CreateRoboTeamGroup, either this button together with the group, or the label, is
        /// set; the other is null, and RegisterElements relies on that.
        /// </summary>
        IInlineFormParameterListButton inlineFormParameterListButton;
        IInlineFormGroup inlineFormRoboTeamGroup;
        IInlineFormLabel syncListLabel;

        public AddRoboTeamGroupAction(IInlineForm inlineForm, ISyncSettingManager syncSettingManager,
            IIlfInformationFacade ilfInfoFacade, IIlfElementRepository elementRepository, ISyncUiUpdater syncUiUpdater,
            IServiceProvider serviceProvider)
        {
            this.elementRepository = elementRepository;
            this.syncUiUpdater = syncUiUpdater;
            this.serviceProvider = serviceProvider;

            this.inlineForm = inlineForm;
            this.syncSettingManager = syncSettingManager;
            this.ilfInfoFacade = ilfInfoFacade;
        }

        public void Execute()
        {
            // Must run first: RegisterElements only registers elements this call has created.
            CreateRoboTeamGroup();
            RegisterElements();
        }

        IAuthorizationService AuthService
        {
            // The service is looked up once; later reads return the cached instance.
            get { return authService ?? (authService = serviceProvider.GetEssentialService<IAuthorizationService>()); }
        }

        void CreateRoboTeamGroup()
        {
            bool hasSynchronizationRight = AuthService.HasRight("RoboTeamILF");

            // True only when the movement base is a SplineBase that reports IsOnSplineFold.
            bool isOnSpline = ilfInfoFacade.MovementBase is SplineBase
                              && ((SplineBase)ilfInfoFacade.MovementBase).IsOnSplineFold;

            // Any one of three conditions selects the read-only label layout: a two-member team,
            // being on a spline fold, or missing the right. For example, a three-member team, not
            // on a fold, with the right, gets the editable bool-field list instead.
            if (syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers.Count == 2 || isOnSpline ||
                !hasSynchronizationRight)
            {
                // Nulled so RegisterElements skips the button in this layout.
                inlineFormParameterListButton = null;

                // Only users with the right get the single partner of a two-member team
                // synchronised automatically in this branch.
                var partner = syncSettingManager.ActualSyncSetting.TeamSetting.GetPartnerOfTwoMemberTeam();
                if (hasSynchronizationRight && partner != null)
                {
                    syncSettingManager.SynchronizeRobot(partner.RobName);
                }

                // Members are numbered from 1 in ascending IpAddress order, so three members get
                // DisplayPos 1, 2 and 3. The number is written onto the member objects themselves.
                var posCounter = 1;
                foreach (
                    var member in
                        syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers.OrderBy(t => t.IpAddress))
                {
                    member.DisplayPos = posCounter++;
                    // A placeholder keyed by robot name gives the repository one entry per member
                    // even though no field is shown.
                    elementRepository.AddElements(new DummyInlineFormElement(member.RobName));
                }

                // The label carries the display form of the sync list and is registered later by
                // RegisterElements, not here.
                syncListLabel = inlineForm.AddLabel("SyncParam", syncSettingManager.ActualSyncSetting.DisplaySyncListString);
                syncListLabel.IsVisible = false;
                syncListLabel.Id = "SyncParam";
                // The sync list text is shown as it is, without translation.
                syncListLabel.Translate = false;

                return;
            }

            syncListLabel = null;
            // The button shares the id "SyncParam" with the label of the other layout, so other
            // code can find whichever one exists under one name.
            inlineFormParameterListButton = inlineForm.AddParameterListButton("SyncParam");
            inlineFormParameterListButton.IsEnabled = false;
            inlineFormParameterListButton.DisabledHelpTextKey = "TechHandler#NoManualChangePossible";
            inlineFormParameterListButton.IsVisible = false;
            inlineFormParameterListButton.Id = "SyncParam";

            inlineFormRoboTeamGroup = inlineFormParameterListButton.AddGroup("Synchronisation");
            inlineFormRoboTeamGroup.IsVisible = false;
            inlineFormRoboTeamGroup.Id = "Synchronisation";


            var pos = 1;
            foreach(var member in syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers.OrderBy(t => t.IpAddress))
            {
                member.DisplayPos = pos++;

                var inlineFormBoolField =
                    inlineFormRoboTeamGroup.AddBoolField(member.RobName,syncSettingManager.ActualSyncSetting.IsSynchronized(member));

                // Each field reports its changes to the handler below, which maps the field's name
                // back to a robot.
                inlineFormBoolField.ElementChanged += InlineFormBoolFieldOnElementChanged;
                SetRobotFieldValues(member, inlineFormBoolField);

                // This check comes after SetRobotFieldValues because that method sets IsEnabled to
                // true when not on a spline fold. Swapping the order would make the local robot
                // editable.
                if (member == syncSettingManager.ActualSyncSetting.TeamSetting.LocalRobot)
                {
                    inlineFormBoolField.IsEnabled = false;
                }

                // Bool fields are registered one by one here; the button and group follow in
                // RegisterElements.
                elementRepository.AddElements(inlineFormBoolField);
            }

            // The button's value is set after the loop, once every member has its DisplayPos.
            inlineFormParameterListButton.Value = syncSettingManager.ActualSyncSetting.DisplaySyncListString;
        }

        void InlineFormBoolFieldOnElementChanged(object sender, ElementChangedEventArgs<bool> elementChangedEventArgs)
        {
            if (syncSettingManager == null)
            {
                return;
            }
            // Checked sends SynchronizeRobot and unchecked sends ResetSynchronization, both keyed
            // by the field name, which SetRobotFieldValues set to the robot name.
            if (elementChangedEventArgs.NewValue)
            {
                syncSettingManager.SynchronizeRobot(elementChangedEventArgs.Element.Name);
            }
            else
            {
                syncSettingManager.ResetSynchronization(elementChangedEventArgs.Element.Name);
            }

            // Only the sync list is refreshed here; the sync mark is left as it is.
            syncUiUpdater.SetSyncList(syncSettingManager.ActualSyncSetting);
        }
        

        void RegisterElements()
        {
            if (inlineFormParameterListButton != null)
            {
                // The button and its group are registered in a single call.
                elementRepository.AddElements(inlineFormParameterListButton, inlineFormRoboTeamGroup);
            }

            if (syncListLabel != null)
            {
                elementRepository.AddElements(syncListLabel);
            }
        }

        /// <summary>
        /// Sets the field's id to the robot name and its label to the position plus display name;
        /// DisplayPos 2 with DisplayName "R2" gives "2 [R2]". On a spline fold the field is
        /// disabled with a help key; otherwise it is explicitly enabled.
        /// </summary>
        void SetRobotFieldValues(TeamConfiguration.TeamMember member, IValueHolder<bool> inlineFormBoolField)
        {
            inlineFormBoolField.Id = member.RobName;
            inlineFormBoolField.Label = $"{member.DisplayPos} [{member.DisplayName}]";
            
            var isOnSplineFold = ilfInfoFacade.MovementBase as SplineBase;
            if (isOnSplineFold != null && isOnSplineFold.IsOnSplineFold)
            {
                inlineFormBoolField.IsEnabled = false;
                inlineFormBoolField.DisabledHelpTextKey = "TechHandler#SyncListOnlyChangeableInSplineBlock";
                return;
            }

            inlineFormBoolField.IsEnabled = true;
        }
    }
}
