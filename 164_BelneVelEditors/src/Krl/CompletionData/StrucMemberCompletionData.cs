/*
 * Builds a completion entry for one struc member name, which is shown, inserted and used as the
 * tooltip, with the enum icon. Its priority comes from CodeCompletionDataUsageCache under the key
 * StructMember plus the name. FromStruct yields one entry per identifier of every member, so a
 * member that declares several identifiers gives several entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using BelneVel.CoreUtil;
using BelneVel.Editors.Common.CodeCompletion;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.CompletionData
{
    using Resources = BelneVel.Editors.Properties.Resources;
    using CompletionData = BelneVel.Editors.Common.CodeCompletion.CompletionData;
    public sealed class StrucMemberCompletionData : CompletionData
    {
        #region Fields

        private readonly string idName;

        #endregion Fields

        #region Construction

        public StrucMemberCompletionData(string idName)
        {
            // A null name throws; otherwise the name is stored exactly as given, with no trimming
            // or case change.
            if (idName == null)
                throw new ArgumentNullException("idName");

            this.idName = idName;

            // A member named X gives the usage key StructMember.X, which is also the key its
            // priority is read under.
            UsageName = "StructMember." + idName;
            Priority = CodeCompletionDataUsageCache.GetPriority(UsageName, true);
        }

        #endregion Construction

        #region Properties

        // formatted text for the completion window
        public override object Content => idName;

        // Content to show as a tooltip
        public override object Description => idName;

        // return the icon used for visualizing this Data
        public override ImageSource Image => Resources.EnumIcon.ToBitmapSource();

        // text used when inserting as completion
        public override string Text => idName;

        #endregion Properties

        #region Methods

        public static IEnumerable<StrucMemberCompletionData> FromStruct(IKrlStrucDeclaration strucDeclaration)
        {
            foreach (IKrlStrucMember member in strucDeclaration.Members)
            {
                foreach (IKrlIdentifier id in member.Identifiers)
                    yield return new StrucMemberCompletionData(id.Name);
            }
        }

        #endregion Methods
    }
}
