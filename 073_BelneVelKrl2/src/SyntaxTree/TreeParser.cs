/*
 * Runs the KRL lexer and parser over text and converts the resulting tree into a syntax node. The
 * file path decides between the data-file and source-file start rules. Empty input, or any
 * exception raised while parsing or building, gives null instead of a tree.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.SyntaxTree
{
    [ExcludeFromCodeCoverage]
    public class TreeParser
    {
        public IKrlSyntaxNode Parse(string content)
        {
            // Passes a source-file name, so content given without a path is parsed with the src
            // rule.
            return Parse("Modul.src", content);
        }

        public IKrlSyntaxNode Parse(string filePath, string content)
        {
            return Parse(filePath, new StringReader(content));
        }

        public IKrlSyntaxNode Parse(string filePath, TextReader reader)
        {
            var stream = new ANTLRReaderStream(reader);
            // A stream with no characters yields null before any lexer is created.
            if (stream.Count < 1)
            {
                return null;
            }
            if (filePath.IsDatFile())
            {
                return GetTree(stream, x => (CommonTree)x.dat().Tree);
            }
            return GetTree(stream, x => (CommonTree)x.src().Tree);
        }

        private IKrlSyntaxNode GetTree(ANTLRStringStream stream, Func<KrlTreeParser, CommonTree> startRule)
        {
            var lexer = new KrlTreeLexer(stream);
            var tokenStream = new TokenRewriteStream(lexer);
            var parser = new KrlTreeParser(tokenStream);
            try
            {
                var builder = new TreeBuilder();
                return builder.BuildTree(startRule(parser), tokenStream);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
