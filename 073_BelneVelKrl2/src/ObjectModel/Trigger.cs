/*
 * Models a trigger statement: it turns it back into source text, copies it, passes it to a visitor
 * and lists its child nodes. ToKrl builds one line in a fixed order: indentation, "TRIGGER WHEN ",
 * the PATH or DISTANCE condition, an optional ONSTART, DELAY, the DO action from AppendCall, any
 * Exec text, and then the comment. The setters are internal, so the properties can only be filled
 * from inside this assembly. Clone copies the plain values first and then copies each child node
 * against the new trigger.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
#pragma warning disable CS1591

namespace BelneVel.Krl2.ObjectModel
{
    internal class Trigger : InstructionTech,
                             IKrlTrigger,
                             ICommentedItem,
                             IMultiElementLine
    {
        /// <summary>
        /// DelayExpression is read without a null check, so it must be set before rendering. For
        /// example, a Distance trigger whose Distance renders as 0, whose delay renders as 20 and
        /// whose Call renders as F() comes out as "TRIGGER WHEN DISTANCE = 0 DELAY = 20 DO F()"
        /// after the indentation.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var sb = new StringBuilder();
            sb.Append(context.GetIndentation());
            sb.Append("TRIGGER WHEN ");
            this.AppendTriggerType(sb);

            if (this.OnStart)
            {
                sb.Append(" ONSTART");
            }

            sb.Append(" DELAY = ");
            sb.Append(this.DelayExpression.ToKrl());
            this.AppendCall(sb);

            // Exec text is added straight after the DO part. No separator is inserted here.
            if (this.Exec != null)
            {
                sb.Append(this.Exec.ToKrl());
            }

            this.AppendCommentIfExisting(sb);
            return sb.ToString();
        }

        public override object Clone()
        {
            var trigger = new Trigger
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
                Comment = this.Comment,
                OnStart = this.OnStart,
                TriggerType = this.TriggerType
            };
            // The initializer above copies value-typed and string members. Each node-typed child
            // is copied through CloneProperty, with the new trigger passed in, so the copy gets
            // its own children.
            trigger.Distance = this.CloneProperty<Trigger, IKrlAddition>(trigger, x => x.Distance);
            trigger.PathExpression = this.CloneProperty<Trigger, IKrlAddition>(trigger, x => x.PathExpression);
            trigger.DelayExpression = this.CloneProperty<Trigger, IKrlAddition>(trigger, x => x.DelayExpression);
            trigger.Call = this.CloneProperty<Trigger, IKrlCall>(trigger, x => x.Call);
            trigger.PrioExpression = this.CloneProperty<Trigger, IKrlAddition>(trigger, x => x.PrioExpression);
            trigger.Exec = this.CloneProperty<Trigger, IKrlExec>(trigger, x => x.Exec);
            trigger.Assignment = this.CloneProperty<Trigger, IKrlAssignment>(trigger, x => x.Assignment);
            trigger.UpTimeout = this.CloneProperty<Trigger, IKrlAddition>(trigger, x => x.UpTimeout);
            trigger.CommentElement = this.CloneProperty<Trigger, IKrlComment>(trigger, x => x.CommentElement);
            return trigger;
        }

        /// <summary>
        /// " DO " is always written, even when neither Call nor Assignment is set. When both are
        /// set, Call wins and Assignment is ignored.
        /// </summary>
        private void AppendCall(StringBuilder sb)
        {
            sb.Append(" DO ");
            if (this.Call != null)
            {
                sb.Append(this.Call.ToKrl());
                // PRIO is written only for a call that is not an interpreter token call.
                // UP_TIME_OUT is written for any call, but never with an assignment.
                if (this.PrioExpression != null && !this.Call.IsInterPreterTokenCall)
                {
                    sb.Append(" PRIO = ");
                    sb.Append(this.PrioExpression.ToKrl());
                }

                if (this.UpTimeout != null)
                {
                    sb.Append(" UP_TIME_OUT = ");
                    sb.Append(this.UpTimeout.ToKrl());
                }
            }
            else if (this.Assignment != null)
            {
                sb.Append(this.Assignment.ToKrl());
            }
        }

        /// <summary>
        /// In the Path case PathExpression is read without a null check. In the Distance case a
        /// missing Distance writes nothing. Any other TriggerType value adds no condition text.
        /// </summary>
        private void AppendTriggerType(StringBuilder sb)
        {
            switch (this.TriggerType)
            {
                case TriggerType.Path:
                    sb.Append("PATH = ");
                    sb.Append(this.PathExpression.ToKrl());
                    break;
                case TriggerType.Distance:
                    if (this.Distance != null)
                    {
                        sb.AppendFormat("DISTANCE = {0}", this.Distance.ToKrl());
                    }

                    break;
            }
        }

        public IKrlAssignment Assignment { get; internal set; }
        public IKrlCall Call { get; internal set; }
        public IKrlAddition DelayExpression { get; internal set; }
        public IKrlAddition UpTimeout { get; internal set; }
        public IKrlAddition Distance { get; internal set; }

        public IKrlExec Exec { get; internal set; }
        public bool OnStart { get; internal set; }
        public IKrlAddition PathExpression { get; internal set; }
        public IKrlAddition PrioExpression { get; internal set; }
        public TriggerType TriggerType { get; internal set; }

        /// <summary>
        /// Dispatches to the visitor's trigger method. A null visitor throws ArgumentNullException
        /// before any dispatch.
        /// </summary>
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.VisitTrigger(this);
        }

        /// <summary>
        /// Yields only the non-null children from a fixed list, in this order: Distance,
        /// PathExpression, DelayExpression, Call, Assignment and PrioExpression.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            if (this.Distance != null)
                yield return this.Distance;
            if (this.PathExpression != null)
                yield return this.PathExpression;
            if (this.DelayExpression != null)
                yield return this.DelayExpression;
            if (this.Call != null)
                yield return this.Call;
            if (this.Assignment != null)
                yield return this.Assignment;
            if (this.PrioExpression != null)
                yield return this.PrioExpression;
        }
    }
}
