/*
 * Renders a tree of code generation scopes as text, one line per scope, with box-drawing branches
 * on the left and the first line of that scope's code in a column on the right. Callers start from
 * a root made with the public constructor, call OpenScope when entering a nested scope and
 * CloseScope when leaving it, and keep working on the node each call returns. The root holds the
 * shared column width, which CloseScope widens to fit each closed node's tree text, so ToString on
 * the root should come after all closes for the column to line up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// This instance is for development purposes only.
    /// </summary>
    public class ScopeTreeBuilder
    {
        private readonly CodeGenerationScope scope;
        private IList<ScopeTreeBuilder> children;
        private int treeWidth;

        /// <summary>
        /// Initializes a new instance of a <see cref="ScopeTreeBuilder"/> class.
        /// </summary>
        /// <param name="scope">Scope instance</param>
        public ScopeTreeBuilder(CodeGenerationScope scope)
           : this(null, scope)
        {
        }

        /// <summary>
        /// The root starts at -1 so its direct children get 0 and print with no branch prefix; each
        /// OpenScope adds one level.
        /// </summary>
        private int Indent { get; set; } = -1;

        private ScopeTreeBuilder(ScopeTreeBuilder parent, CodeGenerationScope scope)
        {
            Parent = parent;
            this.scope = scope;
        }

        /// <summary>
        /// Created on first read so leaf nodes need no list; ToString and Next read children
        /// through this property.
        /// </summary>
        private IList<ScopeTreeBuilder> Children => children ?? (children = new List<ScopeTreeBuilder>(capacity: 1));

        private ScopeTreeBuilder Parent { get; }

        private string Text
        {
            get
            {
                if (TreeText != null)
                {
                    // Padding to the width held at the root makes the "│" separator line up across
                    // all rows.
                    return TreeText.PadRight(TreeWidth) + "│" + ComputeScopeCode();
                }

                return null;
            }
        }

        private string TreeText => ComputeIndentation() + scope.Name;

        /// <summary>
        /// Only the root stores the width; other nodes forward reads and writes up the Parent
        /// chain. The setter keeps the larger value, so the width can only grow.
        /// </summary>
        private int TreeWidth
        {
            get
            {
                if (Parent == null)
                {
                    return treeWidth;
                }

                return Parent.TreeWidth;
            }
            set
            {
                if (Parent == null)
                {
                    treeWidth = Math.Max(value, TreeWidth);
                }
                else
                {
                    Parent.TreeWidth = Math.Max(value, TreeWidth);
                }
            }
        }

        /// <summary>
        /// Disposes the current working node.
        /// </summary>
        /// <returns>The parent instance.</returns>
        public ScopeTreeBuilder CloseScope()
        {
            // A node that is opened but never closed does not widen the column, so a longer name
            // then pushes its separator out of line.
            TreeWidth = TreeText?.Length ?? 0;

            // On the root this returns the root itself, so an extra CloseScope stays at the root
            // instead of yielding null.
            return Parent ?? this;
        }

        /// <summary>
        /// Opens a new node within a tree for the specified scope.
        /// </summary>
        /// <param name="childScope">The scope to append in the current node.</param>
        /// <returns>A new tree node instance.</returns>
        public ScopeTreeBuilder OpenScope(CodeGenerationScope childScope)
        {
            if (childScope == null)
            {
                throw new ArgumentNullException(nameof(childScope));
            }

            if (children == null)
            {
                children = new List<ScopeTreeBuilder>(capacity: 5);
            }

            var node = new ScopeTreeBuilder(this, childScope)
            {
                Indent = Indent + 1
            };

            children.Add(node);

            return node;
        }

        /// <summary>
        /// Gets a string representation of the current scope tree including child scopes.
        /// </summary>
        /// <returns>A string representation of this builder instance.</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();

            // The root stands for no scope of its own and prints no line; each child appends its
            // own line and then its children recursively through ToString.
            if (Parent != null && Text != null)
            {
                builder.AppendLine(Text);
            }

            foreach (var node in Children)
            {
                builder.Append(node);
            }

            return builder.ToString();
        }

        private ScopeTreeBuilder Next
        {
            get
            {
                if (Parent == null)
                {
                    return null;
                }

                // The sibling after this node under the same parent; null marks the last child,
                // which gets the └─── connector.
                var index = Parent.Children.IndexOf(this) + 1;

                if (Parent.Children.Count > index)
                {
                    return Parent.Children[index];
                }

                return null;
            }
        }

        private string ComputeIndentation()
        {
            bool IsLastIndent(int counter)
            {
                return counter == Indent - 2;
            }

            if (Indent <= 0)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();

            // One column is drawn per level below the first. Only the innermost column, where
            // IsLastIndent holds, checks whether the parent is a last child and is then left
            // blank; outer columns always draw "│   ". Example: Indent 3 loops over i = 0 and 1,
            // and only i = 1 can be blank.
            for (var i = 0; i < Indent - 1; i++)
            {
                if (Parent != null
                    && Parent.IsLastNode()
                    && IsLastIndent(i))
                {
                    builder.Append("    ");
                }
                else
                {
                    builder.Append("│   ");
                }
            }

            builder.Append(Next == null ? "└───" : "├───");

            return builder.ToString();
        }

        private bool IsLastNode()
        {
            return Next == null;
        }

        private string ComputeScopeCode()
        {
            var code = scope.Code;

            if (code == null)
            {
                return string.Empty;
            }

            // Only the first line is shown: code starting with a newline shows nothing, and code
            // without one is shown whole.
            var index = code.IndexOf(Environment.NewLine);

            if (index == 0)
            {
                return string.Empty;
            }

            if (index > 0)
            {
                return code.Substring(0, index);
            }

            return code;
        }
    }
}
