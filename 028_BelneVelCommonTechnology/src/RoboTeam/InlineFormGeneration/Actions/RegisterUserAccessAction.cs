/*
 * Keeps the sync soft key and the sync parameter list in step with the user's "RoboTeamILF" right.
 * Execute subscribes to rights changes, or unsubscribes in unregister mode, and sets the sync soft
 * key on each soft-key bar when the block is synchronisable or a PTP spline block. On a rights
 * change the handler does three things. It rebuilds the "SyncParam" element in the same two
 * layouts that AddRoboTeamGroupAction uses, enables or disables the "SyncLabel" text field, and
 * sets the soft key again. When robot teaming is not allowed, IsSyncDenied is forced to true, and
 * the earlier value is kept so it can be restored later.
 */
using Syritia.Components;
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.EventArgs;
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.Core;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;
using System;
using System.Linq;
using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    internal class RegisterUserAccessAction : IIlfModifyAction
    {
        readonly IIlfElementRepository elementRepository;
        readonly IIlfInformationFacade infoFacade;
        readonly IServiceProvider serviceProvider;
        readonly ISoftKeyBarManager softKeyBarManager;
        readonly ISyncSettingManager syncSettingManager;
        readonly ICommandFactory commandFactory;
        readonly IInlineForm inlineForm;
        readonly ISyncUiUpdater syncUiUpdater;
        IAuthorizationService authService;
        /// <summary>
        /// When true, Execute only detaches the rights handler; settable through Unregister so one
        /// instance can be used for both steps.
        /// </summary>
        bool unregister;
        /// <summary>
        /// The IsSyncDenied value to restore when robot teaming is allowed again. It is first taken
        /// in the constructor.
        /// </summary>
        bool lastIsSyncDenied;
        /// <summary>
        /// True while IsSyncDenied is being forced because robot teaming is not allowed; it keeps
        /// the saved value from being overwritten.
        /// </summary>
        bool isSyncDenialForced;

        public RegisterUserAccessAction(IServiceProvider serviceProvider,
            IIlfElementRepository elementRepository,
            ISoftKeyBarManager softKeyBarManager, IIlfInformationFacade infoFacade, ISyncSettingManager syncSettingManager,
            ICommandFactory commandFactory, IInlineForm inlineForm, ISyncUiUpdater syncUiUpdater, bool unregister = false)
        {
            this.serviceProvider = serviceProvider;
            this.elementRepository = elementRepository;
            this.softKeyBarManager = softKeyBarManager;
            this.infoFacade = infoFacade;
            this.syncSettingManager = syncSettingManager;
            this.commandFactory = commandFactory;
            this.inlineForm = inlineForm;
            this.syncUiUpdater = syncUiUpdater;
            this.unregister = unregister;

            // Captured at construction, so the first restore brings back the value from when this
            // action was built.
            this.lastIsSyncDenied = syncSettingManager.ActualSyncSetting.IsSyncDenied;
        }

        public void Execute()
        {
            if (unregister)
            {
                AuthService.RightsChanged -= UserAccessRightsChanged;
                return;
            }
            // Subscribed before the early return below, so rights changes are handled even when no
            // soft key is set here.
            AuthService.RightsChanged += UserAccessRightsChanged;

            if(!infoFacade.IsSynchronizableForSyncButton && !infoFacade.IsPtpSplineBlock) return;

            SetSyncSoftKey();
        }

        /// <summary>
        /// False if sync is denied or changes to it are denied.
        /// </summary>
        public bool CanSync
        {
            get
            {
                return !syncSettingManager.ActualSyncSetting.IsSyncDenied &&
                       !syncSettingManager.ActualSyncSetting.IsSyncChangeDenied;
            }
        }

        public bool Unregister
        {
            get { return unregister; }
            set { unregister = value; }
        }

        IAuthorizationService AuthService
        {
            get { return authService ?? (authService = serviceProvider.GetEssentialService<IAuthorizationService>()); }
        }

        void SetSyncSoftKey()
        {
            var canSync = false;
            // Without the right the key is registered disabled; with it, CanSync decides.
            if (AuthService.HasRight("RoboTeamILF"))
            {
                canSync = CanSync;
            }
            // Several bar names can be given separated by ';'. Empty parts are dropped, so "A;;B;"
            // gives "A" and "B".
            var softkeyBarNames = infoFacade.SoftkeyBarName.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var softkeyBarName in softkeyBarNames)
            {
                var syncCommand = commandFactory.GetCommand("SoftKeyBar#TPSync");
                if (infoFacade.MovementBase.MovementBehaviour.IsRoboTeamAllowed)
                {
                    softKeyBarManager.RegisterCommand(softkeyBarName, KeyGroup.OperatorHeaderSync, syncCommand);
                    softKeyBarManager.SetSoftKeyEnabled(softkeyBarName, KeyGroup.OperatorHeaderSync, canSync);
                    // Restores the value saved before forcing and clears the forcing flag.
                    syncSettingManager.ActualSyncSetting.IsSyncDenied = lastIsSyncDenied;
                    isSyncDenialForced = false;
                }
                else
                {
                    softKeyBarManager.UnregisterCommand(softkeyBarName, KeyGroup.OperatorHeaderSync, syncCommand);
                    // Only the first forcing saves the value. Example: IsSyncDenied false, two
                    // bars, teaming not allowed. The first bar saves false and sets true. The
                    // second bar sees the flag and keeps false saved instead of saving the forced
                    // true.
                    if (!isSyncDenialForced)
                    {
                        lastIsSyncDenied = syncSettingManager.ActualSyncSetting.IsSyncDenied;
                        isSyncDenialForced = true;
                    }
                    syncSettingManager.ActualSyncSetting.IsSyncDenied = true;
                }
            }
        }

        /// <summary>
        /// Runs whenever the authorization service raises RightsChanged, while this instance is
        /// subscribed.
        /// </summary>
        void UserAccessRightsChanged(object sender, EventArgs e)
        {
            var syncRightNewValue = AuthService.HasRight("RoboTeamILF");

            UpdateSyncParameterList(syncRightNewValue);

            // Assumes a TextField "SyncLabel" is registered in the repository.
            var syncTextField = elementRepository.GetElement<TextField>("SyncLabel");
            syncTextField.IsEnabled = syncRightNewValue;
            // The help text key is cleared when enabled and set when disabled.
            syncTextField.DisabledHelpTextKey = syncTextField.IsEnabled ? "" : "TechHandler#NoRightsToChangeRoboTeamSettings";

            // Set again because both the right and CanSync feed the soft key's enabled state.
            SetSyncSoftKey();
        }

        /// <summary>
        /// Drops the old "SyncParam" element from the repository and the form, then builds it again
        /// for the current right. The layout choice and field setup match
        /// AddRoboTeamGroupAction.CreateRoboTeamGroup. After rebuilding, it sets IsSyncActive to
        /// the right and refreshes the sync UI.
        /// </summary>
        void UpdateSyncParameterList(bool hasSyncRight)
        {
            elementRepository.RemoveElement("SyncParam");

            var inlineFormParameterListButton =
                inlineForm.GetParamListButtonByName("SyncParam");

            var inlineFormLabel = inlineForm.GetLabelByName("SyncParam");

            // The form field is removed only if a button or label of that name exists.
            if (inlineFormParameterListButton != null || inlineFormLabel != null)
            {
                inlineForm.RemoveField("SyncParam");
            }

            var isOnSpline = infoFacade.MovementBase is SplineBase && ((SplineBase)infoFacade.MovementBase).IsOnSplineFold;

            // Two members, a spline fold or no right selects the read-only label; otherwise the
            // editable bool-field list is built.
            if (syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers.Count == 2 || isOnSpline ||
                !hasSyncRight)
            {
                var partner = syncSettingManager.ActualSyncSetting.TeamSetting.GetPartnerOfTwoMemberTeam();
                // With the right, a two-member team's partner is synchronised automatically.
                if (hasSyncRight && partner != null)
                {
                    syncSettingManager.SynchronizeRobot(partner.RobName);
                }

                var posCounter = 1;
                foreach (
                    var member in
                        syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers.OrderBy(t => t.IpAddress))
                {
                    member.DisplayPos = posCounter++;
                    elementRepository.AddElements(new DummyInlineFormElement(member.RobName));
                }

                var label = inlineForm.AddLabel("SyncParam", syncSettingManager.ActualSyncSetting.DisplaySyncListString);
                label.IsVisible = false;
                label.Id = "SyncParam";

                // Unlike in AddRoboTeamGroupAction, the label is registered here right away, since
                // no separate registration step follows.
                elementRepository.AddElements(label);

            }
            else
            {
                var parameterListButton = inlineForm.AddParameterListButton("SyncParam");
                parameterListButton.IsEnabled = false;
                parameterListButton.DisabledHelpTextKey = "TechHandler#NoManualChangePossible";
                parameterListButton.IsVisible = false;
                parameterListButton.Id = "SyncParam";

                var group = parameterListButton.AddGroup("Synchronisation");
                group.IsVisible = false;
                group.Id = "Synchronisation";


                var pos = 1;
                foreach(var member in syncSettingManager.ActualSyncSetting.TeamSetting.TeamMembers.OrderBy(t => t.IpAddress))
                {
                    member.DisplayPos = pos++;

                    var inlineFormBoolField =
                        group.AddBoolField(member.RobName,
                            syncSettingManager.ActualSyncSetting.IsSynchronized(member));

                    inlineFormBoolField.ElementChanged += InlineFormBoolFieldOnElementChanged;
                    SetRobotFieldValues(member, inlineFormBoolField);

                    // Comes after SetRobotFieldValues, which would otherwise leave the local
                    // robot's field enabled.
                    if (member == syncSettingManager.ActualSyncSetting.TeamSetting.LocalRobot)
                    {
                        inlineFormBoolField.IsEnabled = false;
                    }

                    elementRepository.AddElements(inlineFormBoolField);
                }

                parameterListButton.Value = syncSettingManager.ActualSyncSetting.DisplaySyncListString;
                // The button and group are registered together once the member fields are in
                // place.
                elementRepository.AddElements(parameterListButton,group);
            }

            // Sync activity follows the right: losing it turns sync off, gaining it turns sync on.
            syncSettingManager.ActualSyncSetting.IsSyncActive = hasSyncRight;
            // Same order as FillSyncUiAction: list, then mark, then Commit.
            syncUiUpdater.SetSyncList(syncSettingManager.ActualSyncSetting);
            syncUiUpdater.SetSyncMark(syncSettingManager.ActualSyncSetting);
            syncUiUpdater.Commit(syncSettingManager.ActualSyncSetting);
        }

        /// <summary>
        /// The label combines position and display name, so DisplayPos 1 with DisplayName "R1"
        /// gives "1 [R1]". On a spline fold the field is disabled with a help key.
        /// </summary>
        void SetRobotFieldValues(TeamMember member, IValueHolder<bool> inlineFormBoolField)
        {
            inlineFormBoolField.Id = member.RobName;
            inlineFormBoolField.Label = $"{member.DisplayPos} [{member.DisplayName}]";
            
            var isOnSplineFold = infoFacade.MovementBase as SplineBase;
            if (isOnSplineFold != null && isOnSplineFold.IsOnSplineFold)
            {
                inlineFormBoolField.IsEnabled = false;
                inlineFormBoolField.DisabledHelpTextKey = "TechHandler#SyncListOnlyChangeableInSplineBlock";
                return;
            }

            inlineFormBoolField.IsEnabled = true;
        }

        /// <summary>
        /// The field name is the robot name set by SetRobotFieldValues; checking synchronises that
        /// robot, unchecking resets it, then the sync list is pushed to the UI.
        /// </summary>
        void InlineFormBoolFieldOnElementChanged(object sender,
            ElementChangedEventArgs<bool> elementChangedEventArgs)
        {
            if (syncSettingManager == null)
            {
                return;
            }
            if (elementChangedEventArgs.NewValue)
            {
                syncSettingManager.SynchronizeRobot(elementChangedEventArgs.Element.Name);
            }
            else
            {
                syncSettingManager.ResetSynchronization(elementChangedEventArgs.Element.Name);
            }

            syncUiUpdater.SetSyncList(syncSettingManager.ActualSyncSetting);
        }
    }
}
