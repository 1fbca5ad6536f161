/*
 * Converts the character or integer literal under the caret to hexadecimal notation through the
 * base ConvertTo helper. The availability logic matches the decimal action: a flag test for
 * characters, an exact comparison for integers, and false on any exception or when the element is
 * some other kind of node.
 */
using System;

using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;

using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.ContextActions
{
    public class ConvertToHexContextAction : LiteralConversionContextAction
    {
        public override string Id { get; } = "ConvertToHexContextAction";

        public override string Title { get; } = Properties.Resources.ConvertToHexContextAction;

        public ConvertToHexContextAction([NotNull] IRefactoringManager refactoringManager)
            : base(refactoringManager)
        {
        }

        public override void Execute(EditorContext context)
        {
            KrlInfo krlInfo = context.GetCached<KrlInfo>();

            IKrlConstantChar constantChar = krlInfo.CurrentElement as IKrlConstantChar;

            if (constantChar != null)
            {
                ConvertTo(constantChar, KrlCharacterFormat.Hex);
            }

            IKrlConstantInteger constantInteger = krlInfo.CurrentElement as IKrlConstantInteger;

            if (constantInteger != null)
            {
                ConvertTo(constantInteger, KrlNumberFormat.Hex);
            }
        }

        public override bool IsAvailable(EditorContext context)
        {
            try
            {
                // If the cached KrlInfo is missing, the resulting exception is caught and the
                // action is hidden.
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
                // HasFlag: a character format that contains the Hex bit among others already
                // counts as hex.
                return !krlConstantChar.Format.HasFlag(KrlCharacterFormat.Hex);
            }

            if (currentElement is IKrlConstantInteger krlConstantInteger)
            {
                // Exact comparison: only a NumberFormat equal to Hex hides the action, so a
                // combined format that includes Hex is still offered.
                return krlConstantInteger.NumberFormat != KrlNumberFormat.Hex;
            }

            return false;
        }
    }
}
