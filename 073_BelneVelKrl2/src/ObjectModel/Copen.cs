/*
 * Represents a COPEN call. It reads the channel name from the first argument and the handle from
 * the second, each only when that argument yields an identifier reference. ToKrl rebuilds the call
 * text from these two values rather than from the raw argument list. Clone copies each argument
 * with its Parent set to the copy.
 */
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    internal class Copen : Call
    {
        private string channelName;

        public string ChannelName
        {
            get
            {
                // The name is cached once found. While the first argument yields none, the lookup
                // is repeated on every read.
                if (channelName != null)
                    return channelName;
                if (Arguments.FirstOrDefault() is IKrlExpression expression && expression.TryGetIdentifierReference(out IKrlIdentifierReference reference))
                    channelName = reference.Name;
                return channelName;
            }
        }

        public IKrlIdentifierReference Handle
        {
            get
            {
                var expression = Arguments.Count > 1 ? Arguments[1] : null;
                return expression != null && expression.TryGetIdentifierReference(out IKrlIdentifierReference handle) ? handle : null;
            }
        }
        
        public override string FunctionName => "COPEN";

        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder(context.GetIndentation());
            builder.Append("COPEN(");
            if (ChannelName != null)
            {
                // The channel name is written with a leading colon, so channel X and handle H give
                // "COPEN(:X, H)".
                builder.Append(":");
                builder.Append(ChannelName);
            }
            if (Handle != null)
                builder.Append(", " + Handle.Name);
            builder.Append(")");
            AppendCommentIfExisting(builder);
            return builder.ToString();
        }

        public override object Clone()
        {
            var clone = new Copen { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn, Comment = Comment };
            Comment comment = (Comment)CommentElement?.Clone();
            if (comment != null)
            {
                clone.CommentElement = comment;
                comment.Parent = clone;
            }
            // The cached channel name is not copied, so the copy derives it again from its cloned
            // arguments.
            foreach (IKrlExpression argument in Arguments)
            {
                Expression expressionClone = (Expression)argument.Clone();
                expressionClone.Parent = clone;
                clone.Arguments.Add(expressionClone);
            }
            return clone;
        }
    }
}
