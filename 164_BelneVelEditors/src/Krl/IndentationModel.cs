/*
 * Reindents a whole KRL document in two passes. Initialize wraps every document line in an
 * IndentationNode linked into a list, classifies closing and opening statements, and pairs each
 * closer with its opener through a stack so that the closer later copies the opener's exact
 * indent. SWITCH blocks get extra bookkeeping through switchScopes so their CASE lines share one
 * level. RunIndentation then walks the list in line order, writes each line's indent and adds the
 * node's IndentDifference to a running level unless pairing invalidated the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Krl2;

namespace BelneVel.Editors.Krl
{
    internal class IndentationModel
    {
        private readonly TextDocument document;
        /// <summary>
        /// Holds one scope per SWITCH that is still open while Initialize scans; each scope records
        /// the first CASE seen under it.
        /// </summary>
        private readonly Stack<IndentationScope> switchScopes = new Stack<IndentationScope>();

        public string IndentString { get; set; } = "   ";

        public IndentationModel([NotNull] TextDocument document)
        {
            this.document = document ?? throw new ArgumentNullException(nameof(document));
        }

        public void RunIndentation()
        {
            // Initialize returns the node for the first document line; the placeholder root it
            // creates is not part of the walk.
            IndentationNode root = Initialize();

            int indentCount = 0;
            for (IndentationNode node = root; node != null; node = node.Next)
            {
                // The indent is applied before this line's own difference, so an opener sits at
                // the outer level and only the lines after it move in. Trace: DEF at 0 raises the
                // level to 1, IF at 1 raises it to 2, ENDIF copies IF's indent through its
                // reference and drops the level to 1, END copies DEF's indent and drops it to 0.
                SetIndent(node, indentCount);

                // Invalid nodes are skipped, so unbalanced folds do not shift the rest of the
                // document.
                if (!node.IsInvalid)
                    indentCount += node.IndentDifference;
            }
        }

        public void SetIndent(IndentationNode node, int indentSize)
        {
            // The whitespace after the line start is overwritten; UsedIndent is stored because
            // later nodes that reference this one copy this string instead of recomputing it.
            ISegment indentationSegment = TextUtilities.GetWhitespaceAfter(document, node.Line.Offset);

            node.UsedIndent = ComputeIndentString(node, indentSize);
            document.Replace(indentationSegment, node.UsedIndent);
        }

        private static void ComputePartnerNode(Stack<IndentationNode> nodeStack, IndentationNode node)
        {
            // An empty stack means an unmatched closer: no reference is set, the line uses the
            // running level, and its negative difference then lowers that level, possibly below
            // zero.
            if (nodeStack.Count <= 0)
                return;

            // CASE lines are never pushed and never paired here; their placement comes from the
            // switch scope instead.
            if (node.Type.HasFlagFast(IndentationType.Case))
                return;

            IndentationNode nodePartner = nodeStack.Pop();
            // In the usual case the closer matches the top of the stack, and that opener is
            // consumed.
            if (node.BelongsTo(nodePartner))
            {
                node.ReferenceNode = nodePartner;
            }
            else
            {
                FindPossiblePartnerNode(nodeStack, node, nodePartner);
            }
        }

        private static void FindPossiblePartnerNode(Stack<IndentationNode> nodeStack, IndentationNode node, IndentationNode nodePartner)
        {
            // Nodes popped without matching are kept here so they can be restored; the first
            // mismatching top is already one of them.
            Stack<IndentationNode> invalidStack = new Stack<IndentationNode>();
            invalidStack.Push(nodePartner);

            bool foundPartner = false;
            while (nodeStack.Count > 0 && !foundPartner)
            {
                IndentationNode currentNode = nodeStack.Pop();

                if (node.BelongsTo(currentNode))
                {
                    foundPartner = true;
                    node.ReferenceNode = currentNode;

                    // if we skip the fold we have to set it to invalid
                    foreach (IndentationNode foldNode in invalidStack.Where(c => c.IsFold))
                    {
                        foldNode.IsInvalid = true;
                        foldNode.IndentDifference = 0;
                        foldNode.ReferenceNode = currentNode;
                    }
                    
                    //if we are a fold ourselves also invalidate us, as we start and end in a same indentDifference
                    if (node.IsFold)
                    {
                        node.IsInvalid = true;
                        node.IndentDifference = 0;
                        currentNode.IndentDifference = 0;
                    }
                }
                else
                {
                    invalidStack.Push(currentNode);
                }
            }

            // Popping invalidStack back onto nodeStack restores the skipped nodes in their
            // original order, while the matched opener stays consumed. If no partner was found,
            // every node, the first mismatch included, goes back on the stack.
            while (invalidStack.Count > 0)
                nodeStack.Push(invalidStack.Pop());
        }

        private static void PushNodeWhenRequired(Stack<IndentationNode> nodeStack, IndentationNode node)
        {
            // Skipping CASE keeps the SWITCH node on top, so ENDSWITCH can pair with it.
            if (node.Type.HasFlagFast(IndentationType.Case))
                return;

            nodeStack.Push(node);
        }

        private void AddToCurrentSwitchScope(IndentationNode caseNode)
        {
            // A CASE outside any SWITCH gets no scope handling and keeps a difference of zero.
            if (switchScopes.Count <= 0)
                return;

            IndentationScope caseScope = switchScopes.Peek();
            // The first CASE in a switch opens the extra level for its body; later CASE lines
            // reference it, so they line up with it and leave the level unchanged.
            if (caseScope.CaseReferenceNode == null)
            {
                caseScope.CaseReferenceNode = caseNode;
                caseNode.IndentDifference = 1;
            }
            else
            {
                caseNode.ReferenceNode = caseScope.CaseReferenceNode;
                caseNode.IndentDifference = 0;
            }
        }

        private void CloseSwitchScope(IndentationNode endSwitchNode)
        {
            // -1 undoes the SWITCH's own level, and -2 also undoes the level opened by the first
            // CASE. Trace at level c: SWITCH at c, first CASE at c+1 with its body at c+2, second
            // CASE copied at c+1, ENDSWITCH copies SWITCH at c and brings the level back to
            // c+2-2=c.
            endSwitchNode.IndentDifference = -1;

            if (switchScopes.Count > 0)
            {
                IndentationScope caseScope = switchScopes.Pop();
                if (caseScope.CaseReferenceNode != null)
                    endSwitchNode.IndentDifference = -2;
            }
        }

        private string ComputeIndentString(IndentationNode node, int indentSize)
        {
            // A paired node ignores the running level and copies its partner's indent, which
            // RunIndentation has already written because a reference is never a later line.
            if (node.ReferenceNode != null)
                return node.ReferenceNode.UsedIndent;

            return ComputeIndentStringFromSize(indentSize);
        }

        private string ComputeIndentStringFromSize(int indentCount)
        {
            // Math.Max keeps the StringBuilder capacity non-negative when unmatched closers drive
            // the level below zero; the loop then runs zero times and the line gets no indent.
            StringBuilder builder = new StringBuilder(IndentString.Length * Math.Max(0, indentCount));
            for (int i = 0; i < indentCount; i++)
            {
                builder.Append(IndentString);
            }

            return builder.ToString();
        }

        private IndentationNode CreateNode(DocumentLine line, IndentationNode previousNode)
        {
            IndentationNode node = new IndentationNode(document, line)
            {
                Previous = previousNode
            };
            // Nodes are linked as lines are visited, so the list follows document order.
            previousNode.Next = node;
            return node;
        }

        private IndentationNode Initialize()
        {
            IndentationNode root = new IndentationNode(document, null);

            Stack<IndentationNode> nodeStack = new Stack<IndentationNode>();
            IndentationNode previousNode = root;

            foreach (DocumentLine line in document.Lines)
            {
                IndentationNode currentNode = CreateNode(line, previousNode);
                // Closers are handled before openers so that a line matching both, such as ELSE or
                // CASE, pairs with an earlier opener before being pushed itself, and no node can
                // pair with itself.
                if (IsDecreaseIndentStatement(currentNode))
                {
                    ComputePartnerNode(nodeStack, currentNode);
                }

                if (IsIncreaseIndentStatement(currentNode))
                {
                    PushNodeWhenRequired(nodeStack, currentNode);
                }

                previousNode = currentNode;
            }

            return root.Next;
        }

        private bool IsDecreaseIndentStatement(IndentationNode node)
        {
            //Get the visible string before the comment
            string text = node.DisplayText;

            if (KrlRegularExpressions.IsEndStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.Function;
                node.IndentDifference = -1;
                return true;
            }

            if (KrlRegularExpressions.IsEndIfStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.If;
                node.IndentDifference = -1;
                return true;
            }

            // ELSE closes the IF branch with no net change: its difference of 0 plus its reference
            // to IF puts it at the IF's indent, and IsIncreaseIndentStatement then pushes it so
            // ENDIF pairs with the ELSE.
            if (KrlRegularExpressions.IsElseStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.If;
                node.IndentDifference = 0;
                return true;
            }

            if (KrlRegularExpressions.IsFoldEnd(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.Fold;
                node.IndentDifference = -1;
                return true;
            }

            if (KrlRegularExpressions.IsEndwhileStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.While;
                node.IndentDifference = -1;
                return true;
            }

            if (KrlRegularExpressions.IsUntilStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.Repeat;
                node.IndentDifference = -1;
                return true;
            }

            if (KrlRegularExpressions.IsEndforStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.For;
                node.IndentDifference = -1;
                return true;
            }

            if (KrlRegularExpressions.IsLoopEnd(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.Loop;
                node.IndentDifference = -1;
                return true;
            }

            if (KrlRegularExpressions.IsEndsplineStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.Spline;
                node.IndentDifference = -1;
                return true;
            }

            if (KrlRegularExpressions.IsEndswitchStatement(text))
            {
                node.Type = IndentationType.DecreasesIndent | IndentationType.Switch;
                // The ENDSWITCH difference depends on whether a CASE was seen, so CloseSwitchScope
                // sets it here.
                CloseSwitchScope(node);
                return true;
            }

            if (KrlRegularExpressions.IsCaseOrDefaultStatement(text))
            {
                // No difference is set here; AddToCurrentSwitchScope decides it once the line is
                // also handled as an opener.
                node.Type = IndentationType.DecreasesIndent | IndentationType.Case;
                return true;
            }

            return false;
        }

        private bool IsIncreaseIndentStatement(IndentationNode node)
        {
            //Get the visible string before the comment
            string text = node.DisplayText;

            if (KrlRegularExpressions.IsDefStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.Function;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsIfStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.If;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsElseStatement(text))
            {
                // |= keeps the DecreasesIndent flag from the closer check, so ELSE carries both
                // directions.
                node.Type |= IndentationType.IncreasesIndent | IndentationType.If;
                node.IndentDifference = 0;
                return true;
            }

            if (KrlRegularExpressions.IsFoldStart(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.Fold;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsWhileStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.While;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsRepeatStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.Repeat;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsForStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.For;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsLoopStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.Loop;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsSplineBlockStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.Spline;
                node.IndentDifference = 1;
                return true;
            }

            if (KrlRegularExpressions.IsSwitchStatement(text))
            {
                node.Type = IndentationType.IncreasesIndent | IndentationType.Switch;
                node.IndentDifference = 1;
                OpenSwitchScope(node);
                return true;
            }

            if (KrlRegularExpressions.IsCaseOrDefaultStatement(text))
            {
                // Both flags are set, yet PushNodeWhenRequired does not push CASE, so it never
                // becomes a partner for later closers.
                node.Type = IndentationType.IncreasesIndent | IndentationType.DecreasesIndent | IndentationType.Case;
                AddToCurrentSwitchScope(node);
                return true;
            }

            return false;
        }

        private void OpenSwitchScope(IndentationNode node)
        {
            // Each SWITCH gets its own scope, so nested switches track their first CASE
            // separately; CloseSwitchScope pops the innermost one.
            switchScopes.Push(new IndentationScope(node));
        }
    }
}
