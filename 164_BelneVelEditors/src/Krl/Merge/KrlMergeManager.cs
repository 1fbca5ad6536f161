/*
 * Computes the differences between two KRL data-file texts and applies a chosen difference to an
 * AvalonEdit document. ComputeElements runs the dat-file merger, drops unchanged top-level entries
 * and wraps each remaining difference and its children in a MergeElement whose two KrlMergeNode
 * sides point back to it. Merge reads the element's Type and first tries structural edits, which
 * rebuild a variable declaration or an aggregate from the syntax model and render it again with
 * ToKrl. If none applies, it falls back to plain text removal, insertion or replacement. Text is
 * always read from the source document and every edit goes to the destination document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Reflection;
using BelneVel.Editors.Merge;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Merge
{
    [PublicAPI]
    public class KrlMergeManagerOptions
    {
        /// <summary>
        /// When true the merger compares with InvariantCultureIgnoreCase, otherwise with
        /// InvariantCulture; see CreateOptions.
        /// </summary>
        public bool IgnoreCase { get; set; } = true;
    }

    public class KrlMergeManager : IMergeManager
    {
        /// <summary>
        /// Kept by reference and read on every ComputeElements call, so changing the caller's
        /// options object affects later comparisons.
        /// </summary>
        private readonly KrlMergeManagerOptions options;

        /// <summary>
        /// Runs once before the type is first used, so the KRL highlighting definition is
        /// registered by the time any instance exists.
        /// </summary>
        static KrlMergeManager()
        {
            LoadDefaultHighlighting();
        }

        public KrlMergeManager()
            : this(new KrlMergeManagerOptions())
        {
        }

        public KrlMergeManager([NotNull] KrlMergeManagerOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            this.options = options;
        }

        public IList<IMergeElement> ComputeElements(string leftContent, string rightContent)
        {
            // A new factory and merger are created on each call, so no comparison state carries
            // over between calls.
            var mergeRun = new MergeFactory().CreateDatFileMerger(CreateOptions()).Merge(leftContent, rightContent);

            var mergeElements = new List<IMergeElement>(mergeRun.MergeElements.Count);
            // Only top-level entries are filtered by action; their children are wrapped whatever
            // their action. The list capacity uses the unfiltered count.
            foreach (var difference in mergeRun.MergeElements.Where(x => (ElementType)x.Action != ElementType.Unchanged))
            {
                // Both files are passed so that a side with no node of its own can fall back to a
                // node for the whole declaration list.
                var newElement = CreateComparisonElement(difference, mergeRun.DestinationFile, mergeRun.SourceFile);
                if (difference.ChildElements != null && difference.ChildElements.Any())
                {
                    newElement.InnerElements = new List<IMergeElement>(difference.ChildElements.Count);
                    foreach (var innerElement in difference.ChildElements)
                    {
                        var newInnerElement = CreateComparisonElement(innerElement, mergeRun.DestinationFile, mergeRun.SourceFile);
                        newElement.InnerElements.Add(newInnerElement);
                    }
                }

                mergeElements.Add(newElement);
            }

            return mergeElements;
        }

        /// <summary>
        /// Deleted removes what the destination node spans, Added copies source text into the
        /// destination, and Changed overwrites the destination span with the text of the source
        /// span. Within each branch the Try methods run in order, and the first one that succeeds
        /// ends the call.
        /// </summary>
        public void Merge(IMergeElement element, TextDocument source, TextDocument destination)
        {
            if (element.Type == ElementType.Deleted)
            {
                if (TryDeleteIdentifier(element, destination))
                {
                    return;
                }

                if (TryDeleteAggregateComponent(element, destination))
                {
                    return;
                }

                // Fallback: removes exactly the destination node's span, from its line and column
                // for Length characters, so the line break and the surrounding text stay.
                var segment = GetSegment(destination, element.Destination);
                destination.Remove(segment);
            }

            if (element.Type == ElementType.Added)
            {
                if (TryAddDeclaration(element, destination))
                {
                    return;
                }

                if (TryAddIdentifier(element, destination))
                {
                    return;
                }
                if (TryAddAggregateComponent(element, destination))
                {
                    return;
                }

                // Fallback: the source span's text becomes a new line in the destination, placed
                // before the destination line whose number equals the source line.
                var segment = GetSegment(source, element.Source);
                var text = source.GetText(segment);
                InsertLine(destination, element.Source.Line, text);
            }

            if (element.Type == ElementType.Changed)
            {
                var segment = GetSegment(source, element.Source);
                var text = source.GetText(segment);

                // The destination span comes from the node's stored line and columns, so it must
                // still match the current destination text.
                var otherSegment = GetSegment(destination, element.Destination);
                destination.Replace(otherSegment, text);
            }
        }


        /// <summary>
        /// Returns a node for the whole declaration list of a dat file, with RenderSelection off,
        /// and null for any other file kind. TryAddDeclaration recognises this node as the target
        /// list for a new declaration.
        /// </summary>
        [CanBeNull]
        private static KrlMergeNode CreateNode([NotNull] IKrlFile file)
        {
            if (file is IDatFile datFile)
            {
                return new KrlMergeNode(datFile.DeclarationList) { RenderSelection = false };
            }

            return null;
        }

        /// <summary>
        /// Turns a 1-based line and column into an offset and treats the node as lying on one line,
        /// because the length is a column difference. For example, Column 5 and EndColumn 12 give a
        /// 7-character segment.
        /// </summary>
        private static ISegment GetSegment(TextDocument document, IMergeNode node)
        {
            var offset = document.GetOffset(node.Line, node.Column);
            return new TextSegment { StartOffset = offset, Length = node.Length };
        }

        /// <summary>
        /// Same calculation for a raw syntax node; it is used for parent declarations and
        /// aggregates that have no KrlMergeNode wrapper.
        /// </summary>
        private static ISegment GetSegment(TextDocument document, IKrlNode node)
        {
            var offset = document.GetOffset(node.Line, node.Column);
            return new TextSegment { StartOffset = offset, Length = node.EndColumn - node.Column };
        }

        private static void LoadDefaultHighlighting()
        {
            var resource = "KRL.xshd";
            var definition = HighlightingManager.Instance.GetDefinitionByExtension(".dat");
            if (definition != null)
            {
                // A definition already registered for .dat is left as it is.
                return;
            }

            using (XmlReader reader = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(KrlEditor).Assembly, resource)))
            {
                // The embedded resource is opened twice because each reader is consumed by one
                // load. The first gives the XSHD model for its name and extensions, the second the
                // definition that gets registered.
                var reader2 = new XmlTextReader(ManifestResources.GetEmbeddedResource(typeof(KrlEditor).Assembly, resource));
                var xshd = HighlightingLoader.LoadXshd(reader);
                var xshdHighlightingDefinition = HighlightingLoader.Load(reader2, HighlightingManager.Instance);
                // Registration is skipped if a definition with that name already exists.
                if (HighlightingManager.Instance.GetDefinition(xshd.Name) == null)
                {
                    HighlightingManager.Instance.RegisterHighlighting(xshd.Name, xshd.Extensions.ToArray(), xshdHighlightingDefinition);
                }
            }
        }

        /// <summary>
        /// Applies only when an added identifier targets a whole variable declaration. The
        /// declaration is rebuilt from itself as a template with the source identifier's name and
        /// indices appended, and the result replaces its old text span.
        /// </summary>
        private static bool TryAddIdentifier([NotNull] IMergeElement element, [NotNull] TextDocument destination)
        {
            var sourceMergeNode = element.Source as KrlMergeNode;
            if (!(sourceMergeNode?.Node is IKrlIdentifier sourceIdentifier))
            {
                return false;
            }

            var destinationMergeNode = element.Destination as KrlMergeNode;
            if (!(destinationMergeNode?.Node is IVariableDeclaration destinationDeclaration))
            {
                return false;
            }

            var segment = GetSegment(destination, destinationMergeNode);
            var newVarDeclaration = StatementBuilder.CreateVariableDeclaration().FromTemplate(destinationDeclaration)
                .AddIdentifier(sourceIdentifier.Name, sourceIdentifier.Indices.ToArray()).Build();

            destination.Replace(segment, newVarDeclaration.ToKrl());
            return true;
        }

        /// <summary>
        /// A side with no node in the description falls back to CreateNode, which is null for
        /// non-dat files. Each created node gets a back-reference to the element. The action is
        /// converted by a numeric cast, so the two enumerations must share values.
        /// </summary>
        private MergeElement CreateComparisonElement(IMergeElementDescription difference, IDatFile destinationFile, IDatFile sourceFile)
        {
            var destinationNode = difference.Destination != null ? new KrlMergeNode(difference.Destination) : CreateNode(destinationFile);
            var sourceNode = difference.Source != null ? new KrlMergeNode(difference.Source) : CreateNode(sourceFile);

            var mergeElement = new MergeElement(destinationNode, sourceNode, this) { Type = (ElementType)difference.Action };
            if (destinationNode != null)
            {
                destinationNode.Element = mergeElement;
            }

            if (sourceNode != null)
            {
                sourceNode.Element = mergeElement;
            }

            return mergeElement;
        }

        private Options CreateOptions()
        {
            if (options.IgnoreCase)
            {
                return new Options { StringComparison = StringComparison.InvariantCultureIgnoreCase };
            }
            else
            {
                return new Options { StringComparison = StringComparison.InvariantCulture };
            }
        }

        private void InsertLine(TextDocument document, int lineNumber, string text)
        {
            if (lineNumber == 0)
            {
                document.Insert(0, text + Environment.NewLine);
            }
            else
            {
                var line = document.GetLineByNumber(lineNumber);
                document.Insert(line.Offset, text + Environment.NewLine);
            }
        }

        /// <summary>
        /// Adds the source component to the destination aggregate's model, renders the whole
        /// aggregate again and replaces its old span. The span is measured before the component
        /// list changes, and the parsed model held by the node keeps the added component.
        /// </summary>
        private bool TryAddAggregateComponent([NotNull] IMergeElement element, [NotNull] TextDocument destination)
        {
            var sourceMergeNode = element.Source as KrlMergeNode;

            if (!(sourceMergeNode?.Node is IKrlAggregateComponent sourceDeclaration))
            {
                return false;
            }

            var destinationMergeNode = element.Destination as KrlMergeNode;
            if (!(destinationMergeNode?.Node is IKrlAggregate destinationAggregateComponent))
            {
                return false;
            }

            var segment = GetSegment(destination, destinationMergeNode);

            destinationAggregateComponent.Components.Add(sourceDeclaration);
            var newText = destinationAggregateComponent.ToKrl();
            destination.Replace(segment, newText);
            return true;
        }

        /// <summary>
        /// Applies when the destination side is the declaration-list node that CreateNode makes for
        /// a missing side.
        /// </summary>
        private bool TryAddDeclaration([NotNull] IMergeElement element, [NotNull] TextDocument destination)
        {
            var sourceMergeNode = element.Source as KrlMergeNode;
            if (!(sourceMergeNode?.Node is IKrlDeclaration declaration))
            {
                return false;
            }

            var destinationMergeNode = element.Destination as KrlMergeNode;
            if (destinationMergeNode == null)
            {
                return false;
            }

            if (!(destinationMergeNode?.Node is IDeclarationList declarationList))
            {
                return false;
            }

            var destinationLine = Math.Min(declarationList.EndDat.Line, sourceMergeNode.Line);

            InsertLine(destination, destinationLine, declaration.ToKrl());
            return true;
        }

        /// <summary>
        /// Removes a component from its parent aggregate in the model and rewrites the parent's
        /// whole span. A component without an aggregate parent is left to the plain removal in
        /// Merge.
        /// </summary>
        private bool TryDeleteAggregateComponent([NotNull] IMergeElement element, TextDocument destination)
        {
            var destinationMergeNode = element.Destination as KrlMergeNode;
            if (!(destinationMergeNode?.Node is IKrlAggregateComponent destinationDeclaration))
            {
                return false;
            }

            if (!(destinationDeclaration.Parent is IKrlAggregate parentDeclaration))
            {
                return false;
            }
            var segment = GetSegment(destination, parentDeclaration);

            parentDeclaration.Components.Remove(destinationDeclaration);
            var newText = parentDeclaration.ToKrl();
            destination.Replace(segment, newText);
            return true;
        }

        /// <summary>
        /// Rebuilds the parent variable declaration without the identifier, matched by name, and
        /// replaces the parent's span, so ToKrl regenerates the remaining identifiers and their
        /// commas.
        /// </summary>
        private bool TryDeleteIdentifier([NotNull] IMergeElement element, [NotNull] TextDocument destination)
        {
            var destinationMergeNode = element.Destination as KrlMergeNode;
            if (!(destinationMergeNode?.Node is IKrlIdentifier destinationIdentifier))
            {
                return false;
            }

            if (!(destinationIdentifier.Parent is IVariableDeclaration parentVariableDeclaration))
            {
                return false;
            }

            var segment = GetSegment(destination, parentVariableDeclaration);
            var newVarDeclaration = StatementBuilder.CreateVariableDeclaration().FromTemplate(parentVariableDeclaration)
                .RemoveIdentifier(destinationIdentifier.Name).Build();

            destination.Replace(segment, newVarDeclaration.ToKrl());
            return true;
        }
    }
}
