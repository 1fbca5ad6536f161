/*
 * Describes one step of a merge plan: the action, the destination node it changes, the source node
 * it takes content from, and a delegate that performs the step. Execute passes this object to that
 * delegate, so the code that built the description decides what the step does. Child descriptions
 * form a tree that ModelMergeHandler walks. An enabled step whose action is not None runs, and
 * otherwise its children are visited. Enabled starts false, so a step does nothing until something
 * sets it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;

namespace BelneVel.Krl2.Compare
{
    [DebuggerDisplay("{Format}")]
    class MergeDescription : IMergeElementDescription
    {
        /// <summary>
        /// Supplied by the creator and required to be non-null; it receives this description
        /// whenever Execute is called.
        /// </summary>
        private readonly Action<IMergeElementDescription> execute;
        private IList<IMergeElementDescription> innerDifferences;

        /// <summary>
        /// Applies the same side rules as Difference, with Destination as the left side and Source
        /// as the right.
        /// </summary>
        public MergeDescription(MergeAction action, IKrlNode destination, IKrlNode source, Action<IMergeElementDescription> execute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException(nameof(execute));
            }
            if (action == MergeAction.Add && source == null)
            {
                throw new ArgumentException($"Right declaration must not be null when the change type is added");
            }
            if (action == MergeAction.Delete && destination == null)
            {
                throw new ArgumentException("Left declaration must not be null when the change type is deleted");
            }
            if (action == MergeAction.Change)
            {
                if (destination == null)
                {
                    throw new ArgumentException("Left declaration must not be null when the change type is changed");
                }
                if (source == null)
                {
                    throw new ArgumentException("Right declaration must not be null when the change type is changed");
                }
            }

            Action = action;
            Destination = destination;
            Source = source;
            this.execute = execute;
        }

        /// <inheriteddoc />
        public MergeAction Action { get; }
        /// <inheriteddoc />
        public string ActionDescription { get; internal set; }
        /// <inheriteddoc />
		public bool Enabled { get; set; }
		/// <inheriteddoc />
        public IKrlNode Destination { get;  }

		/// <inheriteddoc />
		public TextDocument DestinationDocument { get; internal set; }
		/// <inheriteddoc />
		public TextDocument SourceDocument { get; internal set; }
        /// <inheriteddoc />
        public IKrlNode Source { get; }
        /// <inheriteddoc />
        public IList<IMergeElementDescription> ChildElements
        {
            // The list is created on first read, and again after being set to null, so the getter
            // never returns null.
            get => innerDifferences ?? (innerDifferences = new List<IMergeElementDescription>());
            internal set => innerDifferences = value;
        }

        /// <inheriteddoc />
        public void Execute()
        {
            execute(this);
        }

		/// <summary>
		/// Debugger-only text that shows both sides; None joins them with ==.
		/// </summary>
		private string Format
		{
			get
			{
				switch (Action)
				{
					case MergeAction.None:
						return "None: " + Destination.ToKrl() + " == " + Source.ToKrl();
					case MergeAction.Change:
						return "Changed: " + Destination.ToKrl() + " => " + Source.ToKrl();
					case MergeAction.Delete:
						return "Deleted: " + Destination.ToKrl() + " => ---";
					case MergeAction.Add:
						return "Added: --- => " + Source.ToKrl();
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

        public IKrlNode GetRelevantObject()
        {
            // Prefers the destination node and falls back to the source, as for an Add that has no
            // destination.
            return Destination ?? Source;
        }

        public T GetRelevantObject<T>() where T : class
        {
            // Returns null when the node is not a T, as the as operator does.
            return GetRelevantObject() as T;
        }
    }
}
