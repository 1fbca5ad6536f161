/*
 * Creates a Channel and places it in a declaration list or directly into a function's statements,
 * then returns the channel; any other parent goes to the typed fallback for Channel.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Messenger;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Properties;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerChannelDeclaration : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Channel channel = new Channel();

            if (parent is DeclarationList)
            {
                DeclarationList container = parent as DeclarationList;
                container.Add(channel);

                return channel;
            }
            if (parent is Function)
            {
                Function function = parent as Function;
                // Only the function branch sets Parent here, before adding the channel to
                // Statements.
                channel.Parent = function;
                function.Statements.Add(channel);

                return channel;
            }
            return TransformerFallback<Channel>(tree, parent);
        }
    }
}
