using System.Collections.Generic;
using System.Linq;
using System.Text;

using BelneVel.Common.Technology.Commands.Contracts;

namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// The code generator for the comment command.
    /// </summary>
    public class CommentCodeGenerator : CodeGenerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommentCodeGenerator"/> class.
        /// </summary>
        public CommentCodeGenerator()
            : base(CreateCommentParameters())
        {
            // This provider name is written into the ";Params IlfProvider=" line of every
            // generated comment.
            ProviderName = "belnevel.basistech.inlineforms.comments.comment";
        }

        private static IEnumerable<ICommandParameterDescription> CreateCommentParameters()
        {
            yield return new CommandParameterDescription("Comment", typeof(string));
        }

        /// <summary>
        /// Gets the comment text.
        /// </summary>
        /// <param name="parameters">
        /// The user entered command parameters.
        /// </param>
        /// <returns>
        /// The comment text, or an empty string if no comment is given.
        /// </returns>
        public string GetComment(IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.GetValue("Comment", () => string.Empty);
        }

        /// <summary>
        /// Generates code for the command with the given parameters.
        /// </summary>
        /// <param name="parameters">
        /// The set of parameters required to generate the code.
        /// </param>
        /// <returns>
        /// The result of the code generator for the specified parameters.
        /// </returns>
        public override ICodeGeneratorResult GenerateCode(IEnumerable<ICommandParameter> parameters)
        {
            var builder = new StringBuilder();

            // ToDictionary throws on two parameters with the same name, so duplicates are rejected
            // before any code is built.
            Dictionary<string, ICommandParameter> arguments = parameters.ToDictionary(x => x.Name);
            var comment = GetComment(arguments);

            // The outer FOLD and the Parameters FOLD must be closed in reverse order by the two
            // ENDFOLD lines below; the comment text is inserted as it is, without any escaping.
            builder.AppendLine(";FOLD ; " + comment + " ;%{PE}");
            builder.AppendLine(";FOLD Parameters ;%{h}");
            builder.AppendLine(";Params IlfProvider=" + ProviderName + "; Landalia.Content=" + comment);
            builder.AppendLine(";ENDFOLD");
            builder.AppendLine(";ENDFOLD");

            return new CodeGeneratorResult(builder.ToString());
        }
    }
}
