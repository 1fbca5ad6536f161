/*
 * Converts the character or integer literal under the caret to binary notation through the shared
 * ConvertTo helper of LiteralConversionContextAction. The action is offered only for a char or
 * integer constant whose format does not already include the binary flag. Execute tests the two
 * literal kinds separately and converts whichever matches.
 */
using System;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ConvertToBinaryContextAction : LiteralConversionContextAction
    {
        public override string Id { get; } = "ConvertToBinaryContextAction";

        public override string Title { get; } = Properties.Resources.ConvertToBinaryContextAction;

        public ConvertToBinaryContextAction([NotNull] IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override void Execute(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            IKrlConstantChar constantChar = krlInfo.CurrentElement as IKrlConstantChar;

            if (constantChar != null)
            {
                ConvertTo(constantChar, KrlCharacterFormat.Binary);
            }

            IKrlConstantInteger constantInteger = krlInfo.CurrentElement as IKrlConstantInteger;

            if (constantInteger != null)
            {
                ConvertTo(constantInteger, KrlNumberFormat.Binary);
            }
        }

        public override bool IsAvailable(EditorContext context)
        {
            try
            {
                // A missing KrlInfo makes this throw, and the catch turns that into "not
                // available". A null CurrentElement simply fails both type tests below.
                return IsAvailable(context.GetCached<KrlInfo>().CurrentElement);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsAvailable(IKrlNode currentElement)
        {
            if (currentElement is IKrlConstantChar krlConstantChar)
            {
                // HasFlag tests bits, so a format that combines Binary with another flag still
                // counts as binary and hides the action.
                return !krlConstantChar.Format.HasFlag(KrlCharacterFormat.Binary);
            }

            if (currentElement is IKrlConstantInteger krlConstantInteger)
            {
                // Integers use the same bitwise test here, whereas the decimal and hex actions
                // compare the whole NumberFormat value.
                return !krlConstantInteger.NumberFormat.HasFlag(KrlNumberFormat.Binary);
            }

            return false;
        }
    }
}
