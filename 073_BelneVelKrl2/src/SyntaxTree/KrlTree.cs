using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Antlr.Runtime;
using Antlr.Runtime.JavaExtensions;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.SyntaxTree.Nodes;
using Exception = System.Exception;

namespace BelneVel.Krl2.SyntaxTree
{
    /// <summary>
    /// Extension methods for working with the syntax tree
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Gets the first value-carrying node of the an AST node's parse tree.
        /// </summary>
        /// <param name="node">The node to start looking at.</param>
        /// <returns>The first "value" node or <c>null</c> if none could be found.</returns>
        [DebuggerStepThrough]
        internal static IValueSyntaxNode GetFirstValueNode(this IKrlSyntaxNode node)
        {
            // A value node is its own first value node; a virtual node delegates to its children,
            // and any other node yields null.
            switch (node)
            {
                case ValueSyntaxNode n:
                    return n;
                case VirtualSyntaxNode n:
                    return n.FirstValueNode;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the last value-carrying node of the an AST node's parse tree.
        /// </summary>
        /// <param name="node">The node to start looking at.</param>
        /// <returns>The last "value" node or <c>null</c> if none could be found.</returns>
        [DebuggerStepThrough]
        internal static IValueSyntaxNode GetLastValueNode(this IKrlSyntaxNode node)
        {
            switch (node)
            {
                // The virtual case is tested first, so a node implementing both interfaces is
                // treated as virtual here, unlike in GetFirstValueNode, which matches concrete
                // classes.
                case IVirtualSyntaxNode n:
                    return n.LastValueNode;
                case IValueSyntaxNode n:
                    return n;
                default:
                    return null;
            }
        }
    }

    public static class KrlTree
    {
        // No delegate version because that would mean propagating the .NET type versions too deep.
        static readonly Dictionary<Type, Func<KrlTreeParser, AstParserRuleReturnScope<object, IToken>>> parserRules
            = new Dictionary<Type, Func<KrlTreeParser, AstParserRuleReturnScope<object, IToken>>>
            {
                [typeof(IDatFileNode)] = (p) => p.datFile(),
                [typeof(DatFileNode)]  = (p) => p.datFile(),
                [typeof(ISourceFileNode)] = (p) => p.srcFile(),
                [typeof(SourceFileNode)] = (p) => p.srcFile(),
            };

        static readonly Dictionary<Type, Type> typeMap
            = new Dictionary<Type, Type>
            {
                [typeof(IDatFileNode)] = typeof(DatFileNode),
                [typeof(ISourceFileNode)] = typeof(SourceFileNode),
            };

        /// <summary>
        /// Converts the contents of a KRL file into a syntax tree.
        /// </summary>
        /// <typeparam name="T">The type of node to parse; either <see cref="ISourceFileNode"/> or <see cref="IDatFileNode"/>.</typeparam>
        /// <param name="text">The text to convert.</param>
        /// <returns></returns>
        [NotNull]
        public static T Parse<T>([NotNull] string text) where T : class, IVirtualSyntaxNode
        {
            if (text == null) throw new ArgumentNullException(nameof(text));

            using (var reader = new StringReader(text))
            {
                return Parse<T>(reader);
            }
        }

        /// <summary>
        /// Converts the contents of a KRL file into a syntax tree.
        /// </summary>
        /// <typeparam name="T">The type of node to parse; either <see cref="ISourceFileNode"/> or <see cref="IDatFileNode"/>.</typeparam>
        /// <param name="stream">The text to convert.</param>
        /// <returns></returns>
        [NotNull]
        public static T Parse<T>([NotNull] Stream stream) where T : class, IVirtualSyntaxNode
        {
            using (var reader = new StreamReader(stream))
            {
                return Parse<T>(reader);
            }
        }

        /// <summary>
        /// Converts the contents of a KRL file into a syntax tree.
        /// </summary>
        /// <typeparam name="T">The type of node to parse; either <see cref="ISourceFileNode"/> or <see cref="IDatFileNode"/>.</typeparam>
        /// <param name="reader">The reader which streams the content to convert.</param>
        /// <returns></returns>
        public static T Parse<T>(TextReader reader) where T : class, IVirtualSyntaxNode
        {
            // The root node and its start rule are resolved before any text is read, so an
            // unsupported node type throws here even for empty input.
            var rootNode = CreateRootNode<T>(out var startRule);

            var stream = new ANTLRReaderStream(reader);
            // Empty input skips the lexer and parser entirely and returns the freshly created root
            // node with no children.
            if (stream.Count < 1)
            {
                return rootNode;
            }

            // The token stream is kept and handed to the tree builder as well as the parser, so
            // the builder can reach the tokens around each tree node.
            var tokenStream = new TokenRewriteStream(new KrlTreeLexer(stream));
            var parser = new KrlTreeParser(tokenStream);

            try
            {
                // Any failure while parsing or building the tree is passed on to the caller as an
                // exception, so the public Parse overloads, marked as never returning null, never
                // return a null result.
                var generatedTree = (CommonTree)startRule(parser).Tree;
                var builder = new TreeBuilder();
                return builder.BuildTree(rootNode, generatedTree, tokenStream);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates a root node of the type given, together with the parse rule required to parse it.
        /// </summary>
        /// <typeparam name="T">The type of node to create; either <see cref="ISourceFileNode"/> or <see cref="IDatFileNode"/>.</typeparam>
        /// <param name="startRule">The start parser rule used for the node type.</param>
        /// <returns>The root node created.</returns>
        [NotNull]
        static T CreateRootNode<T>(out Func<KrlTreeParser, AstParserRuleReturnScope<object, IToken>> startRule)
            where T : class, IVirtualSyntaxNode
        {
            return CreateWithActivator<T>(typeof(T), out startRule);
        }

        /// <summary>
        /// Retrieves the type of a path from a parser attribute or, if the type is an interface, its name.
        /// </summary>
        /// <param name="type">The type to look at.</param>
        /// <returns>The type implementing the given interface.</returns>
        [NotNull]
        static Type GetImplementationType(Type type)
        {
            // An interface can name its implementation through the attribute; a class is used as
            // it stands, and its attribute supplies the rule name.
            var implementation = type.GetCustomAttributes<ParserRuleAttribute>().FirstOrDefault();

            var implementationType = type.IsInterface
                ? implementation?.Type
                : type;

            if (implementationType != null)
            {
                AddFactoryMethod();
                return implementationType;
            }

            // Without an attribute type, the interface name minus its first character is looked up
            // in the namespace of VirtualSyntaxNode. For example ISourceFileNode would map to
            // SourceFileNode in that namespace. The found class must itself carry the attribute,
            // otherwise resolution fails.
            var implementationTypeName = typeof(VirtualSyntaxNode).Namespace + "." + type.Name.Remove(0, 1);
            implementationType = Type.GetType(implementationTypeName);
            implementation = implementationType?.GetCustomAttributes<ParserRuleAttribute>().FirstOrDefault();
            if (implementationType != null && implementation != null)
            {
                AddFactoryMethod();
                return implementationType;
            }

            throw new InvalidOperationException("Could not resolve an implementation type for " + type.FullName + ".");

            void AddFactoryMethod()
            {
                // Start rules already present, including the four preset ones, are kept and not
                // replaced by the reflected method.
                if (parserRules.ContainsKey(implementationType))
                {
                    return;
                }

                // The rule is found by its public method name on the parser; if no such method
                // exists, nothing is registered and the later lookup throws.
                var method = typeof(KrlTreeParser).GetMethod(implementation.RuleName);
                if (method != null)
                {
                    parserRules[implementationType] = p => (AstParserRuleReturnScope <object, IToken >)method.Invoke(p, null);
                }
            }
        }

        static T CreateWithActivator<T>(Type type,
            out Func<KrlTreeParser, AstParserRuleReturnScope<object, IToken>> startRule)
            where T : class, IVirtualSyntaxNode
        {
            // Resolved interface-to-implementation pairs are written back into the shared
            // dictionaries, which are not synchronized; concurrent first calls for a new type can
            // race on them.
            if (!typeMap.TryGetValue(type, out var implementationType))
            {
                implementationType = GetImplementationType(type);
                typeMap[type] = implementationType;
            }

            // A type whose implementation has no registered or discoverable start rule cannot be
            // parsed; this is reported as an exception, not a null result.
            if (parserRules.TryGetValue(implementationType, out startRule))
            {
                return (T)Activator.CreateInstance(implementationType);
            }

            throw new InvalidOperationException(
                "Start rule for type " + implementationType.Name + " could not be found-");
        }
    }

    /// <summary>
    /// Specifies a parser rule name for node constructs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public class ParserRuleAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParserRuleAttribute"/> class.
        /// </summary>
        /// <param name="ruleName">Name of the rule.</param>
        /// <param name="implementationInfo">The type which implements the different parts of the parse tree.</param>
        public ParserRuleAttribute(string ruleName, Type implementationInfo)
        {
            // This constructor requires an implementation type, while the single-argument one
            // leaves it null, which the resolver treats as "use the type itself or fall back to
            // the name lookup".
            Type = implementationInfo ?? throw new ArgumentNullException(nameof(implementationInfo));
            RuleName = ruleName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParserRuleAttribute"/> class.
        /// </summary>
        /// <param name="ruleName">The name of the rule to use.</param>
        public ParserRuleAttribute(string ruleName)
        {
            RuleName = ruleName;
        }

        /// <summary>
        /// Gets the type of the implementation.
        /// </summary>
        /// <value>
        /// The type of the implementation.
        /// </value>
        public Type Type {get;}
        /// <summary>
        /// Gets the name of the parser rule.
        /// </summary>
        /// <value>
        /// The name of the parser rule.
        /// </value>
        public string RuleName { get; }

        public int Token { get; set; }
    }

    [ExcludeFromCodeCoverage]
    class NodeFactory
    {
        NewlineSyntaxNode lastNewline;

        /// <summary>
        /// Nodes created from trees without a token get no node type, because the core factory
        /// returns null for them.
        /// </summary>
        public KrlSyntaxNode CreateNode(CommonTree originalNode)
        {
            var node = CreateNodeCore(originalNode);
            if (node != null)
            {
                // The node type is the parser's token name when a token exists, otherwise the tree
                // text.
                node.NodeType = originalNode.Token != null
                    ? KrlTreeParser.Tokens[originalNode.Token.Type]
                    : originalNode.Text;
            }
            return node;
        }

        public KrlSyntaxNode CreateNode(IToken token)
        {
            // Tokens reached here are hidden-channel tokens that are not in the parsed tree;
            // whitespace becomes a tab or space node by its first character, and any other token
            // type becomes an error node holding its text.
            var typeName = KrlTreeParser.Tokens[token.Type];
            switch (token.Type)
            {
                case 296:
                    // A whitespace token with any other first character produces no node, so
                    // callers must accept null.
                    switch (token.Text[0])
                    {
                        case '\t':
                            return new TabNode() { NodeType = typeName };
                        case ' ':
                            return new SpaceNode() { NodeType = typeName };

                        default:
                            return null;
                    }

                default:
                    var node = new ErrorNode(token.Text) { NodeType = typeName };
                    return node;
            }
        }

        /// <summary>
        /// Newline nodes are chained in creation order through Previous and Next, so one factory
        /// instance should build exactly one tree; reusing it would link newlines across trees.
        /// </summary>
        NewlineSyntaxNode CreateNewline(CommonTree originalNode)
        {
            // Newline texts are interned because the few distinct line-break strings repeat on
            // every line.
            var node = new NewlineSyntaxNode(string.Intern(originalNode.Text))
                       {
                           Previous = lastNewline,
                       };
            if (lastNewline != null)
            {
                lastNewline.Next = node;
            }
            lastNewline = node;
            return node;
        }

        KrlSyntaxNode CreateNodeCore(CommonTree originalNode)
        {
            if (originalNode.Token == null)
            {
                return null;
            }

            var ruleText = originalNode.Text;

            switch (originalNode.Token.Type)
            {
                case 209:
                    return CreateNewline(originalNode);

                case 132:
                    return new ExpressionNode();

                case 229:
                    return new ProgramNode();

                case 157:
                    return new FunctionNode();

                case 267:
                    return new StatementListNode();

                case 113:
                    return new ProgramEndSyntaxNode(ruleText);

                case 230:
                    return new ProgramSignatureNode();

                case 169:
                    return new IdentifierNode(ruleText);

                case 76:
                    return new CommentNode(ruleText);

                case 35:
                case 211:
                    return new NegationOperator(ruleText);

                case 82:
                    return new ConstantValueNode();

                case 293:
                    return new VariableDeclarationNode();

                case 257:
                    return new SignalDeclarationNode();

                case 63:
                    return new CallStatementNode();

                case 278:
                    return new TermNode();

                case 196:
                    return new LogicalExpressionNode();

                case 5:
                    return new AdditionNode();

                case 206:
                    return new MultiplicationNode();

                case 208:
                    return new NegationNode();

                case 289:
                    return new UnaryNode();

                case 151:
                    return new FileAttributeNode();

                case 221:
                    return new ParameterDefinitionNode();

                case 23:
                    return new AssignmentNode();

                case 30:
                    return new AsyncStopNode();

                case 302:
                    return new WhileLoopNode();
                                
                case 22:
                    return new ArrayReferenceNode();

                case 49:
                    return new LeftBracketNode();

                case 50:
                    return new RightBracketNode();

                case 47:
                    return new LeftCurlyBracketNode();

                case 48:
                    return new RightCurlyBracketNode();

                case 74:
                    return new ColonNode();

                case 75:
                    return new CommaNode();

                case 125:
                    return new EqualNode();

                case 21:
                    return new ArrayInitializationNode();

                case 94:
                    return new DeclarationListNode();

                case 95:
                    return new DeclarationListSignatureNode();

                case 112:
                    return new EmptyLineNode();

                // This literal is always typed as an integer, whatever its text.
                case 192:
                    return new LiteralNode(ruleText)
                           {
                               ValueType = typeof(int),
                           };

                // Only the six comparison operators get their own node types; any other text for
                // this token type falls through to the generic handling below.
                case 126:
                    switch (ruleText)
                    {
                        // logical expressions
                        case "==": return new EqualOperatorNode();
                        case "<>": return new NotEqualOperatorNode();
                        case "<": return new LessThanOperatorNode();
                        case "<=": return new LessOrEqualThanOperatorNode();
                        case ">": return new GreaterThanOperatorNode();
                        case ">=": return new GreaterOrEqualThanOperatorNode();
                    }
                    break;
            }

            // A token with a negative token index was not read from the input but made up by the
            // parser; it becomes a structural node without text, while real tokens keep their text
            // as a value node.
            if (originalNode.Token.TokenIndex < 0)
            {
                return new VirtualSyntaxNode();
            }

            return new CustomValueSyntaxNode(ruleText);
        }
    }
}
