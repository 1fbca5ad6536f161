/*
 * Default motion behaviour for the inline form. It adds a movement-type list field and keeps the
 * field's entries matched to the user's access rights. When the user picks a different type, it
 * hands the form to that type's provider. The RightsChanged handler is attached when the field is
 * added and detached either in OnCloseIlf or just before switching provider. The class also
 * supplies the rule for inserting external inline-form code and the logbook line.
 */
using System;
using System.Collections.Generic;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.MovementBasics.Structures;
using BelneVel.Common.Technology.TechHandler2;
using System.Globalization;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.MovementBasics.Behaviours
{
    public abstract class MovementBehaviourDefault : MovementBehaviourBase
    {
        /// <summary>
        /// Adds the list field and preselects the current motion's name, for example "PTP".
        /// </summary>
        protected internal override void AddElementsBefore()
        {
            AddMovementListField(Movement.ToString());
        }

        protected internal override bool CanExternalInlineFormInsertCode(string providerName,
            InlineFormParameters parameters, int foldStartLineNumber)
        {
            // Insertion is allowed only when the cursor is on the fold's start line and that fold
            // is closed. In every other case the user gets a message and the result is false.
            if (moveBase.Module.LineCursorIsOn == foldStartLineNumber &&
                moveBase.Module.IsCursorOnClosedFold)
                return true;
            else
            {
                var messageHelper = new MessageHelper(moveBase.TechHandlerMessages);
                messageHelper.MsgNoOtherIlfAllowedInside(Movement.ToString());
                return false;
            }
        }

        protected internal override string GetLineChangedEntryForLogBook()
        {
            return $"SN {moveBase.Module.LineCursorWasOnOpening}: {Movement.ToString()} {moveBase.Position.DisplayName} " +
                   $"{moveBase.Velocity} {(IsCartesian ? "m/s" : "%")}";
        }
        protected internal override void OnCloseIlf()
        {
            moveBase.UserAccess.RightsChanged -= UserAccessRightsChanged;
            base.OnCloseIlf();
        }

        private void AddMovementListField(string selectedValue)
        {
            var motions = GetAllowedMovementTypes();                               
            moveBase.InlineFormGenerator
                    .AddListField("Landalia.MovementType", motions, OnMovementTypeChanged)
                    .Value = selectedValue;

            moveBase.UserAccess.RightsChanged += UserAccessRightsChanged;
        }

        private Dictionary<string, string> GetAllowedMovementTypes()
        {
            // Each right adds three entries whose keys equal their values: the new-motion set
            // first, then the old set. With both rights there are six entries, and with neither
            // the dictionary is empty.
            var motions = new Dictionary<string, string>();
            if (moveBase.UserAccess.HasRights(AccessRightNewMotionKey))
            {                
                motions.Add("SPTP", "SPTP");
                motions.Add("SLIN", "SLIN");
                motions.Add("SCIRC", "SCIRC");
            }

            if (moveBase.UserAccess.HasRights(AccessRightOldMotionKey))
            {
                motions.Add("PTP", "PTP");
                motions.Add("LIN", "LIN");
                motions.Add("CIRC", "CIRC");
            }

            return motions;
        }

        private void OnMovementTypeChanged(ChildBase field, string oldValue, string newValue)
        {
            // Builds the provider name from the selected type, for example "SLIN" gives
            // "BelneVel.BasisTech.InlineForms.Movement.SLIN".
            var providerName = $"BelneVel.BasisTech.InlineForms.Movement.{newValue}";
            // The provider name is lower-cased for this comparison, so choosing the motion that is
            // already shown does nothing.
            if (moveBase.ProviderName == providerName.ToLower())
                return;

            // The chosen value is upper-cased before the rights check, so "slin" is matched
            // against the key "SLIN".
            if (!GetAllowedMovementTypes().ContainsKey(newValue.ToUpper(CultureInfo.InvariantCulture)))
            {
                moveBase.Messages.ShowMessageFromModule("TechHandler", "NoRightsToUseILF");
                return;
            }

            // The open parameter list is closed and pending inputs are updated before
            // GetParameters(true) collects the values passed to the next provider.
            var visibleParameters = moveBase.InlineFormGenerator.GetVisibleParameterList();
            if (visibleParameters != null)
                visibleParameters.Close();
            moveBase.InlineFormGenerator.UpdatePendingInputs();

            // The handler is detached before the form is cleared, because the list field it
            // updates is removed by Clear.
            moveBase.UserAccess.RightsChanged -= UserAccessRightsChanged;
            var parameters = moveBase.GetParameters(true);
            moveBase.InlineFormGenerator.Clear();
            // Carries over the line the cursor was on when the form opened, so the next provider
            // refers to the same line.
            parameters.SetNewLineCursorWasOnOpening(moveBase.Module.LineCursorWasOnOpening);
            moveBase.DisplayOtherProvider(providerName, parameters);
        }

        private void UserAccessRightsChanged(object sender, EventArgs e)
        {
            // If the list field is not present, nothing is updated. Otherwise its items are
            // rebuilt from the current rights.
            var field = moveBase.InlineFormGenerator.GetChildByKey("Landalia.MovementType") as InlineFormListField;
            if (field != null)
            {
                Dictionary<string, string> motions = GetAllowedMovementTypes();
                field.UpdateItems(motions);
            }
        }
    }
}
