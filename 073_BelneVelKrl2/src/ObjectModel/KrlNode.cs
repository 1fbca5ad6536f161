/*
 * Root of the object model's node tree: every node knows its position, module and Parent, and
 * shared helpers walk the Parent chain to find typed ancestors, the source path and the active
 * source. A single static EmptyElement serves as the not-found result that IsEmpty recognises. The
 * protected helpers support derived ToKrl and Clone implementations by appending ';' comments,
 * deep-cloning a child while reparenting it, and joining values with commas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents an element of a Krl model.
    /// </summary>
    public abstract class KrlNode : IKrlNode
    {
        /// <summary>
        /// There is one shared instance, so IsEmpty can test by equality against it.
        /// </summary>
        private static readonly KrlElement EmptyElement = new EmptyElement();

        /// <inheritdoc />
        public abstract int Column { get; internal set; }

        /// <inheritdoc />
        public abstract int EndColumn { get; internal set; }

        /// <inheritdoc />
        public abstract int Line { get; internal set; }

        /// <inheritdoc />
        public abstract IKrlModule Module { get; internal set; }

        /// <inheritdoc />
        public abstract int ParsedToLine { get; internal set; }

        /// <inheritdoc />
        public IKrlSource GetSource()
        {
            // Without a module, model or manager there is no source to look up, and null is
            // returned instead of throwing.
            IKrlModelManager krlModelManager = Module?.Model?.KrlModelManager;
            if (krlModelManager == null)
            {
                return null;
            }

            return krlModelManager.GetActiveSource(GetPath());
        }

        /// <inheritdoc />
        IKrlNode IKrlNode.Parent => Parent;

        /// <inheritdoc />
        public T GetParentNode<T>() where T : class, IKrlNode
        {
            if (Parent == null)
            {
                return default(T);
            }

            // A node that is its own parent ends the walk, preventing an endless loop.
            if (Parent.Equals(this))
            {
                return default(T);
            }

            var result = Parent as T;
            // Walks upward until an ancestor of type T is found; reaching the top returns null.
            return result ?? Parent.GetParentNode<T>();
        }

        /// <inheritdoc />
        public virtual string ToKrl()
        {
            return ToKrl(new FormatterContext());
        }

        /// <inheritdoc />
        public bool HasModule => Module != null;

        public IKrlFold ParentFold { get; internal set; }

        /// <inheritdoc />
        public bool IsEmpty()
        {
            return Equals(Empty);
        }

        public virtual string GetPath()
        {
            // Any Src ancestor means the node belongs to the source file; otherwise the data file
            // path is used. Module must be set.
            var src = GetParent<Src>();
            return src == null ? Module.DatPath : Module.SourcePath;
        }

        /// <inheritdoc />
        public abstract object Clone();

        internal virtual KrlNode Parent { get; set; }

        /// <summary>
        /// Gets the empty element. This is used to indicate that an element tree does not contain an element or
        /// that no element was found.
        /// </summary>
        /// <value>
        /// The empty element.
        /// </value>
        public static KrlNode Empty => EmptyElement;

        /// <summary>
        /// Gets the parent of the specified node in this element tree.
        /// </summary>
        /// <typeparam name="T">The expected parent type.</typeparam>
        /// <returns>The parent item.</returns>
        public T GetParent<T>() where T : KrlNode
        {
            if (this.Parent == null)
            {
                return null;
            }

            if (this.Parent.Equals(this))
            {
                return null;
            }

            var item = this.Parent as T;
            if (item != null)
            {
                return item;
            }

            return this.Parent.GetParent<T>();
        }

        /// <inheritdoc />
        public abstract string ToKrl(IFormatterContext context);

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{ToKrl(new FormatterContext())} ({GetType()}:{Line}-{ParsedToLine})";
        }

        protected void AppendComment(StringBuilder codeBuilder, ICommentedItem commentedItem)
        {
            if (codeBuilder == null)
            {
                throw new ArgumentNullException(nameof(codeBuilder));
            }

            // Uses the comment element's Text, whereas AppendCommentIfExisting uses the Comment
            // string property. Nothing is appended when the text is null or empty.
            string comment = commentedItem?.CommentElement?.Text;
            if (!string.IsNullOrEmpty(comment))
            {
                codeBuilder.Append(";");
                codeBuilder.Append(comment);
            }
        }

        protected void AppendCommentIfExisting(StringBuilder stringBuilder)
        {
            if (stringBuilder == null)
            {
                throw new ArgumentNullException(nameof(stringBuilder));
            }

            // Only nodes implementing ICommentedItem contribute a comment; for others the builder
            // is left unchanged.
            var commentedItem = this as ICommentedItem;
            if (commentedItem != null)
            {
                if (!string.IsNullOrEmpty(commentedItem.Comment))
                {
                    stringBuilder.Append(";");
                    stringBuilder.Append(commentedItem.Comment);
                }
            }
        }

        protected string AppendCommentIfExisting(string krl)
        {
            var commentedItem = this as ICommentedItem;
            if (commentedItem != null)
            {
                if (!string.IsNullOrEmpty(commentedItem.Comment))
                {
                    krl += ";" + commentedItem.Comment;
                }
            }

            return krl;
        }

        protected TProperty CloneProperty<
                TClone,
                TProperty
            >(TClone clone, Func<TClone, TProperty> propertySelector)
            where TClone : KrlNode
            where TProperty : IKrlNode
        {
            // The selector is applied to this node cast to TClone, so this node must be a TClone.
            // A null property yields a null clone.
            var property = propertySelector((TClone) this);
            var cloneProperty = (TProperty) property?.Clone();

            var krlNode = cloneProperty as KrlNode;
            if (krlNode != null)
            {
                // The copy is attached to the new parent, so the cloned subtree does not point
                // back into the original.
                krlNode.Parent = clone;
            }

            return cloneProperty;
        }

        protected string ToCommaSeparated<T>(IEnumerable<T> values, Func<T, string> transformation)
        {
            return ToCommaSeparated(values, transformation, spaceAfterComma: true);
        }

        protected string ToCommaSeparated<T>(IEnumerable<T> values, Func<T, string> transformation, bool spaceAfterComma)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            var sb = new StringBuilder();

            foreach (T value in values)
            {
                sb.Append(transformation(value));
                // A separator follows every value and the trailing one is trimmed afterwards. For
                // example, 1, 2, 3 builds "1, 2, 3, " and returns "1, 2, 3"; an empty sequence
                // gives an empty string. The trim also removes any spaces or commas that end the
                // last value itself.
                sb.Append(spaceAfterComma ? ", " : ",");
            }

            return sb.ToString().TrimEnd(' ', ',');
        }
    }
}
