using System;
using System.Collections.Generic;
using System.Linq;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.SyntaxTree.Nodes;

namespace BelneVel.Krl2.SyntaxTree
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class TreeBuilder
    {
        /// <summary>
        /// When true, a compressible root is collapsed after building, so single-child wrapper
        /// nodes do not survive into the returned tree.
        /// </summary>
        private readonly bool compressNodes = true;
        /// <summary>
        /// Index of the last token already turned into a node; -1 before any token is consumed, so
        /// the first gap check starts at index 0.
        /// </summary>
        private int lastProcessedToken;
        /// <summary>
        /// Tail of the chain of value nodes in source order; each new value node links to it
        /// through Left and Right.
        /// </summary>
        private ValueSyntaxNode lastValueNode;
        private NodeFactory nodeFactory;

        /// <summary>
        /// Walks the parser tree depth first and inserts the tokens the parser skipped, such as
        /// whitespace and comments, so writing the tree back yields the full source.
        /// </summary>
        public T BuildTree<T>(T rootNode, [NotNull] CommonTree tree, [NotNull] CommonTokenStream inputStream) where T : class, IVirtualSyntaxNode
        {
            if (tree == null)
                throw new ArgumentNullException("tree");

            if (inputStream == null)
                throw new ArgumentNullException("inputStream");

            // Reset per call, because the builder instance keeps the token position between calls.
            lastProcessedToken = -1;
            nodeFactory = new NodeFactory();
            // Children go under the root directly; the parser tree's own root token gets no node
            // of its own.
            CreateChildren((KrlSyntaxNode)(object)rootNode, tree.Children.Cast<CommonTree>(), inputStream);

            // Tokens after the last parser node, such as trailing newlines and comments, are
            // attached here so none are lost.
            AddRemainingTokens(rootNode, inputStream);

            if (compressNodes)
            {
                var compressibleNode = rootNode as ICompressibleNode;
                if (compressibleNode != null)
                {
                    // Compression may hand back a different node, so the result is cast rather
                    // than the original root returned.
                    return (T)(object)compressibleNode.Compress();
                }
            }

            return rootNode;
        }

        /// <summary>
        /// Appends every token from the one after lastProcessedToken up to the end-of-file token
        /// (Type -1) under the deepest last node of the tree.
        /// </summary>
        private void AddRemainingTokens(IKrlSyntaxNode rootNode, CommonTokenStream inputStream)
        {
            lastProcessedToken++;
            // Returns early when the next index equals Count - 2; for example, with 10 tokens,
            // reaching index 8 adds nothing.
            if (lastProcessedToken == inputStream.Count - 2)
            {
                return;
            }

            // Trailing tokens are attached to the deepest last descendant, so they stay next to
            // the last code in document order.
            IKrlSyntaxNode parent = GetLastNode(rootNode);

            IToken token = inputStream.Get(lastProcessedToken);
            
            // Last token is Type == -1

            while (token.Type != -1)
            {
                var newNode = nodeFactory.CreateNode(token);
                parent.AddChild(newNode);

                var valueSyntaxNode = newNode as ValueSyntaxNode;
                if (valueSyntaxNode != null)
                {
                    valueSyntaxNode.Left = lastValueNode;
                    if (lastValueNode != null)
                    {
                        lastValueNode.Right = valueSyntaxNode;
                    }

                    lastValueNode = valueSyntaxNode;
                }

                lastProcessedToken++;
                token = inputStream.Get(lastProcessedToken);
            }
        }

        /// <summary>
        /// Follows the last child down the tree until it reaches a node with no children.
        /// </summary>
        private IKrlSyntaxNode GetLastNode(IKrlSyntaxNode rootNode)
        {
            if (!rootNode.HasChildren())
            {
                return rootNode;
            }

            return GetLastNode(rootNode.Children.Last());
        }

        /// <summary>
        /// A null node from the factory means the parser node is dropped, and its whole subtree is
        /// skipped with it.
        /// </summary>
        private void CreateChildren(KrlSyntaxNode parent, IEnumerable<CommonTree> children, ITokenStream inputStream)
        {
            foreach (var tree in children)
            {
                var node = nodeFactory.CreateNode(tree);
                if (node != null)
                {
                    // Skipped tokens must be inserted before the node itself, so the children keep
                    // source order.
                    ProcessSkippedTokens(tree, parent, inputStream);
                    parent.AddChild(node);

                    var valueSyntaxNode = node as ValueSyntaxNode;
                    if (valueSyntaxNode != null)
                    {
                        valueSyntaxNode.Left = lastValueNode;
                        if (lastValueNode != null)
                        {
                            lastValueNode.Right = valueSyntaxNode;
                        }

                        lastValueNode = valueSyntaxNode;
                    }

                    // Recursion runs after the node is linked, so descendant value nodes chain
                    // after it.
                    if (tree.ChildCount > 0)
                    {
                        CreateChildren(node, tree.Children.Cast<CommonTree>(), inputStream);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the gap between lastProcessedToken and this parser node's token with nodes built
        /// straight from the token stream.
        /// </summary>
        private void ProcessSkippedTokens(CommonTree child, KrlSyntaxNode parent, ITokenStream inputStream)
        {
            int currentTokenIndex = child.Token.TokenIndex;

            bool TokenWasSkipped()
            {
                // A gap larger than one index means hidden-channel tokens lie between the two; for
                // example, last 4 and current 7 gives tokens 5 and 6.
                return currentTokenIndex - lastProcessedToken > 1;
            }

            KrlSyntaxNode CreateNodeFromToken(int tokenIndex)
            {
                IToken token = inputStream.Get(tokenIndex);
                var node = nodeFactory.CreateNode(token);

                var valueSyntaxNode = node as ValueSyntaxNode;
                if (valueSyntaxNode != null)
                {
                    valueSyntaxNode.Left = lastValueNode;
                    if (lastValueNode != null)
                    {
                        lastValueNode.Right = valueSyntaxNode;
                    }

                    lastValueNode = valueSyntaxNode;
                }

                return node;
            }

            // No token index in case of generated nodes
            if (currentTokenIndex < 0)
            {
                // A generated node has no stream position, so lastProcessedToken stays unchanged.
                return;
            }

            if (TokenWasSkipped())
            {
                for (int i = lastProcessedToken + 1; i < currentTokenIndex; i++)
                {
                    var node = CreateNodeFromToken(i);
                    parent.AddChild(node);
                }
            }

            // Moves the cursor to this node's token even when no gap existed, so later gaps are
            // measured from here.
            lastProcessedToken = currentTokenIndex;
        }
    }
}
