using System;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     A paritical implementation of the <see cref="IKrlChannel" /> interface.
    /// </summary>
    /// <seealso cref="Declaration" />
    /// <seealso cref="IKrlChannel" />
    /// <seealso cref="ICommentedItem" />
    internal class Channel : Declaration, IKrlChannel, ICommentedItem
    {
        /// <summary>
        ///     Gets or sets the <see cref="IKrlIdentifier" /> of the channel.
        /// </summary>
        /// <value>The identifier.</value>
        public IKrlIdentifier ChannelIdentifier { get; internal set; }

        /// <summary>
        ///     Gets the name of the channel.
        /// </summary>
        /// <value>The name.</value>
        public string ChannelName => ChannelIdentifier?.Name;

        /// <summary>
        ///     Gets the name of the interface.
        /// </summary>
        /// <value>The name.</value>
        public string InterfaceName => InterfaceIdentifier?.Name;

        /// <summary>
        ///     Gets or sets the <see cref="IKrlIdentifierReference" /> of the variable.
        /// </summary>
        /// <value>The identifier.</value>
        public IKrlIdentifierReference VariableIdentifier { get; internal set; }

        /// <summary>
        ///     Gets the name of the variable.
        /// </summary>
        /// <value>The name.</value>
        public string VariableName => VariableIdentifier?.Name;


        /// <summary>
        ///     Gets or sets the <see cref="IKrlIdentifierReference" /> of the interface.
        /// </summary>
        /// <value>The identifier.</value>
        public IKrlIdentifierReference InterfaceIdentifier { get; internal set; }

        /// <summary>
        ///     Clones the instance.
        /// </summary>
        /// <returns>The cloned instance.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            // Position values are copied one by one so the clone reports the same source span as
            // the original without sharing any child nodes.
            var clone = new Channel
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };

            // Each identifier is cloned with the new channel passed in, so the copied child
            // belongs to the clone rather than to this instance.
            clone.ChannelIdentifier = CloneProperty(clone, x => x.ChannelIdentifier);
            clone.InterfaceIdentifier = CloneProperty(clone, x => x.InterfaceIdentifier);
            clone.VariableIdentifier = CloneProperty(clone, x => x.VariableIdentifier);
            // The comment text is copied as it stands, while the comment element is cloned
            // separately below.
            clone.Comment = Comment;
            clone.CommentElement = CloneProperty(clone, x => x.CommentElement);
            return clone;
        }

        /// <summary>
        ///     Converts to the krl syntax.
        /// </summary>
        /// <returns>The krl syntax.</returns>
        /// <inheritdoc />
        public override string ToKrl(IFormatterContext context)
        {
            var line = new StringBuilder(context.GetIndentation());
            // Each missing identifier adds an empty segment, so a channel with no interface gives
            // "CHANNEL :name : var" and the layout of the text is kept.
            line.Append("CHANNEL :" + ChannelName + " :" + InterfaceName + " " + VariableName);
            // The comment is appended after the declaration, so it stays on the same line.
            AppendCommentIfExisting(line);
            return line.ToString();
        }

        /// <summary>
        ///     Accepts a visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <inheritdoc />
        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            // The visitor is checked before dispatch, so a null visitor fails here with a clear
            // exception.
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));

            visitor.VisitChannel(this);
        }
    }
}
