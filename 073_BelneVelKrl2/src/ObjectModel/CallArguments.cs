/*
 * Holds the ordered argument expressions of a call as a list-like node that takes its line and
 * module from its parent call. Clone copies each argument, and ToKrl prints the arguments
 * comma-separated without the surrounding brackets.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.Krl2.ObjectModel
{
    internal class CallArguments : KrlElement, IKrlCallArguments
    {
        /// <summary>
        /// Copies the given sequence into a new list but does not set Parent on the items.
        /// </summary>
        public CallArguments([NotNull] IEnumerable<IKrlExpression> expressions)
        {
            this.expressionList = new List<IKrlExpression>(expressions);
        }

        public CallArguments()
        {
            this.expressionList = new List<IKrlExpression>();
        }

        /// <summary>
        /// Clones each argument into the new list. The copy has no Parent until a Call adopts it,
        /// as Call's private constructor does.
        /// </summary>
        public override object Clone()
        {
            var arguments = new List<IKrlExpression>();
            foreach (IKrlExpression arg in this.expressionList)
            {
                var newArg = (IKrlExpression)arg.Clone();
                arguments.Add(newArg);
            }
            return new CallArguments(arguments)
            {
                Line = this.Line,
                Column = this.Column,
                ParsedToLine = this.ParsedToLine,
                EndColumn = this.EndColumn,
            };
        }

        /// <summary>
        /// Taken from the parent call, and 0 while the list is detached, as a fresh clone is.
        /// </summary>
        public override int Line
        {
            get { return this.Parent?.Line ?? 0; }
        }

        /// <summary>
        /// Null while detached, since the module is reached only through the parent call.
        /// </summary>
        public override IKrlModule Module
        {
            get { return this.Parent?.Module; }
        }

        #region Implementation of IEnumerable

        public IEnumerator<IKrlExpression> GetEnumerator()
        {
            return this.expressionList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion Implementation of IEnumerable

        #region Implementation of ICollection<IExpression>

        /// <summary>
        /// Only items that are Expression instances get this list as Parent. Insert and the indexer
        /// setter store items without touching Parent.
        /// </summary>
        public void Add(IKrlExpression item)
        {
            var expression = item as Expression;
            if (expression != null)
            {
                expression.Parent = this;
            }
            this.expressionList.Add(item);
        }

        public void Clear()
        {
            this.expressionList.Clear();
        }

        public bool Contains(IKrlExpression item)
        {
            return this.expressionList.Contains(item);
        }

        public void CopyTo(IKrlExpression[] array, int arrayIndex)
        {
            this.expressionList.CopyTo(array, arrayIndex);
        }

        public bool Remove(IKrlExpression item)
        {
            return this.expressionList.Remove(item);
        }

        public int Count
        {
            get { return this.expressionList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion Implementation of ICollection<IExpression>

        #region Implementation of IList<IExpression>

        public int IndexOf(IKrlExpression item)
        {
            return this.expressionList.IndexOf(item);
        }

        public void Insert(int index, IKrlExpression item)
        {
            this.expressionList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.expressionList.RemoveAt(index);
        }

        public override int EndColumn { get; internal set; }

        /// <summary>
        /// A Parent that is not an IKrlCall makes this cast throw, and a null Parent gives null.
        /// </summary>
        public IKrlCall Call
        {
            get { return (IKrlCall)this.Parent; }
        }

        #endregion Implementation of IList<IExpression>

        #region Fields

        private readonly List<IKrlExpression> expressionList;

        #endregion Fields

        public int StartColumn { get; set; }

        public IKrlExpression this[int index]
        {
            get { return this.expressionList[index]; }
            set { this.expressionList[index] = value; }
        }

        /// <summary>
        /// Ignores the context and prints each argument through its context-free ToKrl.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            return this.ToKrl();
        }

        /// <summary>
        /// Zero arguments give an empty string and one gives that argument's text. With two or
        /// more, each is followed by ", " and the tail is trimmed, so arguments 1 and X give "1, X,
        /// " and then "1, X".
        /// </summary>
        public override string ToKrl()
        {
            if (this.Count == 0) return string.Empty;
            if (this.Count == 1) return this[0].ToKrl();

            var krl = new StringBuilder();
            foreach (var expression in this)
            {
                krl.Append(expression.ToKrl());
                krl.Append(", ");
            }
            return krl.ToString().TrimEnd(new[] { ' ', ',' });
        }
    }
}
