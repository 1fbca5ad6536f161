/*
 * Models a KRL TRIGGER statement and serializes it to one line. Every constructor chains through
 * the (distance, offset) form, which fixes the trigger type and its DISTANCE or PATH value. The
 * other forms then set a delay from a constant, a call or a variable name, plus an action, and
 * calls also get a priority. ToKrl writes the WHEN condition, optional ONSTART, DELAY, one action
 * chosen in the order Pulse, Call, Assignment, then an optional Exec and any comment.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Linq;
    using System.Text;

    public class Trigger : InstructionTech
    {
        public Trigger()
        {
        }
        public Trigger(bool distance, double offset) : 
            this()
        {
            // Distance triggers accept only offset 0 or 1, stored as Distance false or true; any
            // other offset throws ArgumentException. Path triggers leave Distance null.
            TriggerType = (distance) ? TriggerTypeEnum.Distance : TriggerTypeEnum.Path;
            if (distance)
            {
                if (offset == 0.0)
                    Distance = false;
                else if (offset == 1.0)
                    Distance = true;
                else
                {
                    throw new ArgumentException("If creating a distance trigger, the offset has to be 0 or 1.", "offset");
                }
            }
            else
                Distance = null;
            // Path triggers start with a zero path expression, which SetPath can replace; distance
            // triggers have none.
            PathExpression = distance ? null : new ExpressionArithmetic(0);
        }

        public Trigger(bool distance,
                       double offset,
                       Call delayCall,
                       Call call,
                       int prio) :
            this(distance, offset)
        {
            this.SetDelay(delayCall);
            this.Call = call;
            this.SetPrio(prio);
        }
        /// <summary>
        /// Overloads without a prio pass -1, which SetPrio stores as a constant priority
        /// expression, so a PRIO clause is still written for such calls.
        /// </summary>
        public Trigger(bool distance,
                       double offset,
                       Call delayCall,
                       Call call) :
            this(distance, offset, delayCall, call, -1)
        {
        }
        /// <summary>
        /// Assignment overloads set no priority, leaving PrioExpression null so no PRIO clause is
        /// emitted.
        /// </summary>
        public Trigger(bool distance,
                       double offset,
                       Call delayCall,
                       Assignment assignment) :
            this(distance, offset)
        {
            this.SetDelay(delayCall);
            this.Assignment = assignment;
        }
        public Trigger(bool distance,
                       double offset,
                       string variableId,
                       Call call,
                       int prio) :
            this(distance, offset)
        {
            this.Call = call;
            this.SetDelay(variableId);
            this.SetPrio(prio);
        }
        public Trigger(bool distance,
                       double offset,
                       string variableId,
                       Call call) :
            this(distance, offset, variableId, call, -1)
        {
        }
        public Trigger(bool distance,
                       double offset,
                       string variableId,
                       Assignment assignment) :
            this(distance, offset)
        {
            this.Assignment = assignment;
            this.SetDelay(variableId);
        }
        public Trigger(bool distance,
                       double offset,
                       int delay,
                       Assignment assignment) :
            this(distance, offset)
        {
            this.Assignment = assignment;
            this.SetDelay(delay);
        }
        public Trigger(bool distance,
                       double offset,
                       int delay,
                       Call call) :
            this(distance, offset, delay, call, -1)
        {
        }
        public Trigger(bool distance,
                       double offset,
                       int delay,
                       Call call,
                       int prio
            ) :
            this(distance, offset)
        {
            this.Call = call;
            this.SetDelay(delay);
            this.SetPrio(prio);
        }

        public Assignment Assignment
        {
            get;
            set;
        }
        public Call Call
        {
            get;
            set;
        }
        public ExpressionArithmetic DelayExpression
        {
            get;
            set;
        }
        /// <summary>
        /// Used only for distance triggers, where false and true serialize as DISTANCE = 0 and
        /// DISTANCE = 1.
        /// </summary>
        public bool? Distance
        {
            get;
            set;
        }
        public Exec Exec
        {
            get;
            set;
        }
        /// <summary>
        /// Produces, for example, TRIGGER WHEN DISTANCE = 1 ONSTART DELAY = &lt;delay&gt; DO
        /// &lt;call&gt; PRIO = &lt;prio&gt; followed by any comment. DelayExpression is
        /// dereferenced unconditionally, and PathExpression is dereferenced for path triggers.
        /// </summary>
        public override string ToKrl(Version version,
                                     Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"TRIGGER WHEN ");

            switch (TriggerType)
            {
                case TriggerTypeEnum.Path:
                    sb.Append(@"PATH = ");
                    sb.Append(PathExpression.ToKrl(version, indentationCounter));
                    break;
                case TriggerTypeEnum.Distance:
                    sb.Append(@"DISTANCE = ");
                    // A null Distance on a distance trigger is written as 0, the same as false.
                    if (Distance.HasValue)
                    {
                        if (Distance.Value)
                            sb.Append(@"1");
                        else
                            sb.Append(@"0");
                    }
                    else
                        sb.Append(@"0");
                    break;
            }

            if (OnStart)
                sb.Append(@" ONSTART");
            sb.Append(@" DELAY = ");
            sb.Append(DelayExpression.ToKrl(version, indentationCounter));

            sb.Append(@" DO ");
            // Only one action is written: Pulse wins over Call, and Call over Assignment; if all
            // three are null, nothing follows DO.
            if (this.Pulse != null)
            {
                sb.Append(this.Pulse.ToKrl(version, indentationCounter));
            }
            else if (this.Call != null)
            {
                sb.Append(this.Call.ToKrl(version, indentationCounter));
                // PRIO is omitted when no priority was set or when the call is an interpreter
                // token call.
                if (PrioExpression != null && !Call.IsInterPreterTokenCall)
                {
                    sb.Append(@" PRIO = ");
                    sb.Append(PrioExpression.ToKrl(version, indentationCounter));
                }
            }
            else if (this.Assignment != null)
            {
                sb.Append(this.Assignment.ToKrl(version, indentationCounter));
            }

            // Exec text is appended directly after the action with no separator added here.
            if (this.Exec != null)
            {
                sb.Append(this.Exec.ToKrl(version, indentationCounter));
            }

            AppendCommentIfExisting(sb);
            return sb.ToString();

        }


        public bool OnStart
        {
            get;
            set;
        }
        public ExpressionArithmetic PathExpression
        {
            get;
            set;
        }

        public ExpressionArithmetic PrioExpression
        {
            get;
            set;
        }

        public Pulse Pulse
        {
            get;
            set;
        }

        public TriggerTypeEnum TriggerType
        {
            get;
            set;
        }

        public void SetDelay(int delay)
        {
            this.DelayExpression = new ExpressionArithmetic(delay);
        }

        public void SetPath(double offset)
        {
            this.PathExpression = new ExpressionArithmetic(offset);
        }
        public void SetDelay(Call delayCall)
        {
            this.DelayExpression = new ExpressionArithmetic(delayCall);
        }
        /// <summary>
        /// The delay becomes a reference to the named variable rather than a constant.
        /// </summary>
        public void SetDelay(String variableId)
        {
            var exp = new ExpressionArithmetic();
            exp.SetId(variableId);
            this.DelayExpression = exp;
        }
        /// <summary>
        /// A null prio clears the priority; any value, including -1, becomes a constant expression.
        /// </summary>
        public void SetPrio(int? prio)
        {
            if (prio.HasValue)
            {
                var exp = new ExpressionArithmetic();
                exp.SetConstant(prio.Value);
                this.PrioExpression = exp;
            }
            else
                this.PrioExpression = null;

        }
    }
}
