/*
 * Checks for, and performs, a switch of an inline-form motion statement to another motion while
 * keeping its technology. Both methods search the technology's inline forms for a motion inline
 * form whose Motion equals the target. Converting needs such a form to exist and the target to
 * differ from the current motion; otherwise it throws.
 */
using LanviTix.Programming.TechnologyCore.Statements;
using Landalia.TechnologyCore;
using System;
using System.Linq;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    public static class InlineFormMotionStatementExtensions
    {
        public static bool CanConvertToMotionKeepingTheTechnology(this InlineFormMotionStatement motionInlineForm, Motion targetMotion)
        {
            if (null == motionInlineForm)
                throw new ArgumentNullException("motionInlineForm");
            // A null anywhere in the chain (inline form, technology or form list) gives null here,
            // so the check returns false rather than throwing.
            IMotionInlineForm motionKeepingTheTechnology = motionInlineForm.InlineForm?.Technology?.GetInlineForms()?.OfType<IMotionInlineForm>()?.FirstOrDefault(x => x.Motion == targetMotion);
            // When InlineForm is null the left operand is already false, so the right operand
            // never dereferences it.
            return motionKeepingTheTechnology != null && motionInlineForm.InlineForm.Motion != targetMotion;
        }

        public static void ConvertToMotionKeepingTheTechnology(this InlineFormMotionStatement motionInlineForm, Motion targetMotion)
        {
            if (motionInlineForm == null)
                throw new ArgumentNullException("motionInlineForm");
            IMotionInlineForm motionKeepingTheTechnology = motionInlineForm?.InlineForm?.Technology?.GetInlineForms()?.OfType<IMotionInlineForm>()?.FirstOrDefault(x => x.Motion == targetMotion);
            // This repeats the test in CanConvertToMotionKeepingTheTechnology, so converting to
            // the statement's current motion throws as well.
            if (false == (motionKeepingTheTechnology != null && motionInlineForm.InlineForm.Motion != targetMotion))
                throw new InvalidOperationException("TargetMotion is not supported by the Technology.");
            motionInlineForm.ConvertTo(motionKeepingTheTechnology);
        }
    }
}
