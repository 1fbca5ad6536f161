/*
 * Context action that reopens the most recent inline form. Its title is read from the MenuBar
 * resources under the CmdLastCmd key. Execute passes InlineFormRenderer.OpenNew a display delegate
 * and a can-open check for the last form.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Technology.InlineFormHandling;
using BelneVel.Technology.Resources;
using TechHandler2 = BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Technology.ContextActions
{
    public class LastInlineFormContextAction : ContextActionBase
    {
        private readonly TechHandler2.ITechnologyHandler technologyHandler;

        /// <exception cref="ArgumentNullException"/>
        public LastInlineFormContextAction([NotNull] TechHandler2.ITechnologyHandler technologyHandler)
        {
            this.technologyHandler = technologyHandler ?? throw new ArgumentNullException(nameof(technologyHandler));
            // The resource accessor is created once per action instance and the title is fixed at
            // construction.
            this.Title = new FrameworkResourceAccessor("MenuBar", false).GetString(this, "CmdLastCmd");
        }

        public override object Image => TechnologyContextActionImages.InlineFormAdd;

        public override string Title { get; }

        public override void Execute(EditorContext context)
        {
            InlineFormRenderer.OpenNew(context.Editor,
                t => t.DisplayLastInlineForm(),
                t => t.CanOpenLastInlineForm());
        }
    }
}
