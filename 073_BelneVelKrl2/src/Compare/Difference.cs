/*
 * Records one result of comparing two KRL files: the change type, the node on each side and the
 * file each node came from. The constructor enforces which sides must be present for each change
 * type. A changed entry can carry finer differences in InnerDifferences, which DatfileUpdate reads
 * for Changed entries. Format supplies the debugger display, a one-line view of the state before
 * and after the change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Compare
{
	[DebuggerDisplay("{Format}")]
    internal class Difference : ICompareDifference
    {
        /// <summary>
        /// Added needs Right, Deleted needs Left, and Changed needs both; the other side may be
        /// null. Unknown is rejected, so ChangeType never holds it after construction.
        /// </summary>
        public Difference(ChangeType changeType, IKrlNode left, IKrlNode right, IKrlFile leftFile, IKrlFile rightFile)
        {
            if (changeType == ChangeType.Unknown)
            {
                throw new ArgumentOutOfRangeException("changeType", "The change type must not be unknown");
            }
            if (changeType == ChangeType.Added && right == null)
            {
                throw new ArgumentException($"Right declaration must not be null when the change type is added");
            }
            if (changeType == ChangeType.Deleted && left == null)
            {
                throw new ArgumentException("Left declaration must not be null when the change type is deleted");
            }
            if (changeType == ChangeType.Changed)
            {
                if (left == null)
                {
                    throw new ArgumentException("Left declaration must not be null when the change type is changed");
                }
                if (right == null)
                {
                    throw new ArgumentException("Right declaration must not be null when the change type is changed");
                }
            }

            this.ChangeType = changeType;
            this.Left = left;
            this.Right = right;
            this.LeftFile = leftFile;
            this.RightFile = rightFile;
        }

        /// <inheriteddoc />
        public ChangeType ChangeType { get; }
        /// <inheriteddoc />
        public IKrlFile LeftFile { get; }
        /// <inheriteddoc />
        public IKrlNode Left { get; }
        /// <inheriteddoc />
        public IKrlNode Right { get; }

        /// <inheriteddoc />
        public IKrlFile RightFile { get; }

        /// <inheriteddoc />
		public IList<ICompareDifference> InnerDifferences { get; internal set; }

		/// <summary>
		/// Debugger-only text of the form "Changed: left KRL =&gt; right KRL". The Unknown branch
		/// exists, but the constructor rules that value out.
		/// </summary>
		private string Format
		{
			get
			{
				switch (ChangeType)
				{
					case ChangeType.Unknown:
						return "Unknown";
					case ChangeType.Changed:
						return "Changed: " + Left.ToKrl() + " => " + Right.ToKrl();
					case ChangeType.Deleted:
						return "Deleted: " + Left.ToKrl() + " => ---";
					case ChangeType.Added:
						return "Added: --- => " + Right.ToKrl();
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}
	}
}
