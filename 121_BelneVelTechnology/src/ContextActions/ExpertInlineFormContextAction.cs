/*
 * Provides an experimental inline form built on the fly for movement statements. It is offered
 * whenever the cached KrlInfo's current element is a movement statement. Execute asks the editor's
 * IInlineElementManager service to attach an inline element to the caret line, passing a factory.
 * The factory builds a generator and adds a MovementType list field preset to the statement's
 * movement keyword. It then generates a control inside an InlineFormResources scope and places it
 * in a horizontal panel with a Close button that removes the inline element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Krl.ContextActions;
using BelneVel.Krl2.Contracts;
using ChildBase = BelneVel.Common.Technology.InlineFormGeneration.ChildBase;
using IServiceProvider = System.IServiceProvider;

namespace BelneVel.Technology.ContextActions
{
    /// <summary>
    /// This action should trigger an inline form for developers to implement/test their inline forms.
    /// </summary>
    public class ExpertInlineFormContextAction : ContextAction
    {
        /// <summary>
        /// This key names the list field added to the generator.
        /// </summary>
        private const string movementTypeParameterName = "MovementType";
        private readonly ITechnologyHandlerManager manager;
        private readonly IServiceProvider serviceProvider;

        public ExpertInlineFormContextAction(
            [NotNull] IServiceProvider serviceProvider,
            [NotNull] ITechnologyHandlerManager manager)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException(nameof(serviceProvider));
            }

            if (manager == null)
            {
                throw new ArgumentNullException(nameof(manager));
            }

            this.serviceProvider = serviceProvider;
            this.manager = manager;
        }

        public override string Id => "ExpertInlineForm";

        public override string Title => Properties.Resources.ExpertInlineForm;

        public override void Execute(EditorContext context)
        {
            // The line is taken from context.CaretLine, and the element manager is fetched from
            // the editor as a service and cast without a null check.
            var line = context.Editor.Document.GetLineByNumber(context.CaretLine);
            ((IInlineElementManager)context.Editor.GetService(typeof(IInlineElementManager)))
                .Create(line, e => this.CreateInlineFormControl(e, context));
        }

        public override bool IsAvailable(EditorContext context)
        {
            var krlInfo = context.GetCached<KrlInfo>();
            return krlInfo.CurrentElement is IKrlMovementStatement;
        }

        /// <summary>
        /// The type tests run in order PTP, LIN, CIRC. A null statement fails every is test and
        /// yields "??".
        /// </summary>
        private static string GetMovement(IKrlMovementStatement movementStatement)
        {
            return movementStatement is IKrlPtpStatement
                ? "PTP"
                : movementStatement is IKrlLinStatement
                    ? "LIN"
                    : movementStatement is IKrlCircStatement
                        ? "CIRC"
                        : "??";
        }

        private UIElement CreateInlineFormControl(IElementCreationContext creationContext, EditorContext context)
        {
            var krlInfo = context.GetCached<KrlInfo>();

            // The as cast yields null for non-movement elements, which GetMovement turns into
            // "??".
            var movement = GetMovement(krlInfo.CurrentElement as IKrlMovementStatement);
            var generator = new InlineFormGeneratorImpl(this.serviceProvider,
                new ResourceProviderImpl("TechHandler", null));

            // The list offers only the PTP and LIN entries, each with identical key and text.
            var values = new Dictionary<string, string>
            {
                { "PTP", "PTP" },
                { "LIN", "LIN" }
            };
            var movementType = generator.AddListField(movementTypeParameterName, values,
                this.OnMovementTypeChanged);
            // The value is set after the field is added, from the keyword that GetMovement
            // returned.
            movementType.Value = movement;

            var innerControl = new StackPanel { Orientation = Orientation.Horizontal };

            // Control generation happens while the InlineFormResources object is alive; it is
            // disposed as soon as the control is added to the panel.
            using (new InlineFormResources())
            {
                var selectOptions = generator.GenerateControl("Bam");
                innerControl.Children.Add(selectOptions);
            }

            var close = new Button { Content = "Close" };
            innerControl.Children.Add(close);

            // The lambda captures the creation context, so Close removes exactly the inline
            // element this factory call built.
            close.Click += (sender, args) => { creationContext.InlineElement.Remove(); };

            return innerControl;
        }

        private void OnChangedAction(ChildBase arg1, bool arg2, bool arg3)
        {
        }

        private void OnMovementTypeChanged(ChildBase arg1, string oldValue, string newValue)
        {
        }
    }
}
