/*
 * Compares two KRL data files declaration by declaration and reports the differences as a tree of
 * ICompareDifference objects, or only whether any exist. Public entry points parse source text or
 * take parsed files, pick the first DeclarationList of each and pass both to CompareInternal,
 * which clones the declarations. CompareClones consumes the left clones in order and removes each
 * matched right declaration or identifier, so right entries still left at the end are reported as
 * added. The leftFile, rightFile and modifiedVariableDeclarations fields carry state between these
 * steps.
 */
namespace BelneVel.Krl2.Compare
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    internal class DatFileComparer : ComparerBase, IDatFileComparer
    {
        /// <summary>
        /// Owning file of the left declaration list; set at the start of each CompareInternal call
        /// and attached to every Difference. It is null when the list's parent is not an IKrlFile.
        /// </summary>
        private IKrlFile leftFile;

        private IKrlFile rightFile;

        /// <summary>
        /// Runs with a default Options instance, so comparisons use its StringComparison for names
        /// and text.
        /// </summary>
        public DatFileComparer()
            : this(new Options())
        {
        }

        public DatFileComparer(Options options)
        {
            // A null Options is rejected here because every name and text comparison below reads
            // this.Options.
            this.Options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public bool AreEqual(string leftDatFileCode, string rightDatFileCode)
        {
            // Both sides are parsed under fixed file names, so the reported files are named
            // LEFT.DAT and RIGHT.DAT whatever their source was.
            var parser = new KrlModel();
            var leftModule = parser.Parse("LEFT.DAT", leftDatFileCode);
            var rightModule = parser.Parse("RIGHT.DAT", rightDatFileCode);
            return this.AreEqual(leftModule.DatFile, rightModule.DatFile);
        }

        public bool AreEqual(IDatFile left, IDatFile right)
        {
            // Only the first DeclarationList of each file is compared. Each file must contain one,
            // because CompareInternal reads the Parent of both lists.
            var leftDeclarations = left.OfType<DeclarationList>().FirstOrDefault();
            var rightDeclarations = right.OfType<DeclarationList>().FirstOrDefault();
            // Passing true makes CompareClones return as soon as it records one difference, so
            // equality is decided without building the full list.
            return this.CompareInternal(leftDeclarations, rightDeclarations, true).Count == 0;
        }

        public IList<ICompareDifference> Compare(string leftDatFileCode, string rightDatFileCode)
        {
            var parser = new KrlModel();
            var leftModule = parser.Parse("LEFT.DAT", leftDatFileCode);
            var rightModule = parser.Parse("RIGHT.DAT", rightDatFileCode);
            return this.Compare(leftModule.DatFile, rightModule.DatFile);
        }

        public IList<ICompareDifference> Compare(IDatFile left, IDatFile right)
        {
            // Same selection as AreEqual, but the full comparison runs and every difference is
            // returned.
            var leftStatementList = left.OfType<DeclarationList>().FirstOrDefault();
            var rightStatementList = right.OfType<DeclarationList>().FirstOrDefault();
            return this.Compare(leftStatementList, rightStatementList);
        }

        /// <summary>
        /// Maps a cloned right variable declaration that lost some, but not all, of its identifiers
        /// to the left declaration that matched them. CompareClones turns each remaining entry into
        /// one Changed difference, and an entry is dropped once all of its identifiers are matched.
        /// </summary>
        private readonly Dictionary<VariableDeclaration, VariableDeclaration> modifiedVariableDeclarations = new Dictionary<VariableDeclaration, VariableDeclaration>();

        private IEnumerable<ICompareDifference> Compare(IKrlConstant left, IKrlConstant right)
        {
            if (left is ConstantAggregate leftAggregate
                && right is ConstantAggregate rightAggregate)
            {
                foreach (var item in this.CompareAggregates(leftAggregate, rightAggregate))
                {
                    yield return item;
                }

                // Compiler issue: returning right away stops the recursion, if no differences are found
                yield break;
            }

            var curLeftValue = left.GetValue();
            var curRightValue = right.GetValue();

            if (curLeftValue is double || curRightValue is double)
            {
                if (!this.AreEqual(Convert.ToDouble(curLeftValue), Convert.ToDouble(curRightValue)))
                {
                    yield return new Difference(ChangeType.Changed, left, right, this.leftFile, this.rightFile);
                }
            }
            else
            {
                // Static object.Equals, so two null values count as equal and a boxed int equals a
                // boxed int with the same value.
                if (!Equals(curLeftValue, curRightValue))
                {
                    yield return new Difference(ChangeType.Changed, left, right, this.leftFile, this.rightFile);
                }
            }
        }

        private IList<ICompareDifference> Compare(DeclarationList left, DeclarationList right)
        {
            return this.CompareInternal(left, right);
        }

        /// <summary>
        /// Unwraps the Aggregate held by each constant and forwards its differences unchanged.
        /// </summary>
        private IEnumerable<ICompareDifference> CompareAggregates(ConstantAggregate left, ConstantAggregate right)
        {
            foreach (var difference in this.CompareAggregates(left.Value, right.Value))
            {
                yield return difference;
            }
        }

        /// <summary>
        /// Components are paired by identifier, ignoring case. A pairing that differs only in case
        /// under Options.StringComparison is still reported as a name change, for example X and x
        /// under an ordinal comparison. Unpaired left components are Deleted and unpaired right
        /// components are Added.
        /// </summary>
        private IEnumerable<ICompareDifference> CompareAggregates(Aggregate left, Aggregate right)
        {
            var leftComponents = left.Components.ToList();
            // Working copies of both lists. Each right component is removed once it is paired, so
            // one right component can match at most one left component.
            var rightComponents = right.Components.ToList();
            while (leftComponents.Count > 0)
            {
                var leftComponent = leftComponents[0];
                leftComponents.RemoveAt(0);
                var rightComponent = rightComponents.FirstOrDefault(c => string.Equals(c.Identifier, leftComponent.Identifier, StringComparison.InvariantCultureIgnoreCase));
                if (rightComponent != null)
                {
                    rightComponents.Remove(rightComponent);
                    if (!string.Equals(leftComponent.Identifier, rightComponent.Identifier, this.Options.StringComparison))
                    {
                        yield return new Difference(ChangeType.Changed, leftComponent.IdReference, rightComponent.IdReference, this.leftFile, this.rightFile);
                    }

                    // Compare the component values, regardless if the identifiers were equal.
                    foreach (var difference in this.Compare(leftComponent.Constant, rightComponent.Constant))
                    {
                        yield return difference;
                    }
                }
                else
                {
                    // A missing component is reported against the whole right aggregate, because
                    // there is no right node to point at.
                    yield return new Difference(ChangeType.Deleted, leftComponent, right, this.leftFile, this.rightFile);
                }
            }

            // Add remaining right components to Differences, they don't exist in the left aggregate.
            foreach (var component in rightComponents)
            {
                // Added components carry the whole left aggregate as their left node.
                yield return new Difference(ChangeType.Added, left, component, this.leftFile, this.rightFile);
            }
        }

        /// <summary>
        /// Both lists are clones and are consumed destructively: left entries are taken from the
        /// front, and matched right entries or identifiers are removed. Whatever remains in
        /// rightDeclarations after the loop is new on the right side.
        /// </summary>
        private IList<ICompareDifference> CompareClones(IList<Declaration> leftDeclarations, IList<Declaration> rightDeclarations, bool stopOnFirstDifference)
        {
            var differences = new List<ICompareDifference>();
            while (leftDeclarations.Count > 0)
            {
                var leftDeclaration = leftDeclarations[0];
                leftDeclarations.RemoveAt(0);

                // StatementIsIgnored decides which declarations take no part, and an ignored
                // declaration is never paired or reported.
                if (StatementIsIgnored(leftDeclaration))
                {
                    continue;
                }

                if (leftDeclaration is VariableDeclaration variableDeclaration)
                {
                    // CompareVariableDeclarations is lazy. Its removals from rightDeclarations and
                    // from modifiedVariableDeclarations happen only while this foreach enumerates
                    // it.
                    var variableDifferences = this.CompareVariableDeclarations(variableDeclaration, rightDeclarations);
                    foreach (var difference in variableDifferences)
                    {
                        differences.Add(difference);
                        if (stopOnFirstDifference)
                        {
                            return differences;
                        }
                    }
                }
                else
                {
                    // Othwerwise match complete statement e.g. Assign
                    var rightDeclaration = this.FindMatchingDeclaration(rightDeclarations, leftDeclaration);
                    if (rightDeclaration != null)
                    {
                        rightDeclarations.Remove(rightDeclaration);
                        if (!AreEqual(leftDeclaration, rightDeclaration, out var leftNode, out var rightNode))
                        {
                            differences.Add(new Difference(ChangeType.Changed, leftNode, rightNode, this.leftFile, this.rightFile));
                            if (stopOnFirstDifference)
                            {
                                return differences;
                            }
                        }
                    }
                    else
                    {
                        // No right declaration matched, so this left declaration is reported as
                        // Deleted with no right node.
                        differences.Add(new Difference(ChangeType.Deleted, leftDeclaration, right: null, this.leftFile, this.rightFile));
                        if (stopOnFirstDifference)
                        {
                            return differences;
                        }
                    }
                }
            }

            foreach (var rightDeclaration in rightDeclarations)
            {
                if (StatementIsIgnored(rightDeclaration))
                {
                    continue;
                }

                // This right declaration kept only the identifiers that no left identifier
                // matched. For example, right "A, B, C" against left "A" leaves "B, C", which is
                // reported as one Changed difference with Added children for B and C.
                if (rightDeclaration is VariableDeclaration rightVariableDeclaration
                    && this.modifiedVariableDeclarations.ContainsKey(rightVariableDeclaration))
                {
                    var modifiedDeclaration = this.modifiedVariableDeclarations[rightVariableDeclaration];
                    // The entry is consumed here so a later comparison does not report it again.
                    this.modifiedVariableDeclarations.Remove(rightVariableDeclaration);

                    var innerDifferences = new Difference(ChangeType.Changed, modifiedDeclaration, rightVariableDeclaration, this.leftFile, this.rightFile);
                    innerDifferences.InnerDifferences = new List<ICompareDifference>(rightVariableDeclaration.IdentifierCount);

                    foreach (var id in rightVariableDeclaration.GetIds())
                    {
                        innerDifferences.InnerDifferences.Add(new Difference(ChangeType.Added, modifiedDeclaration, id, this.leftFile, this.rightFile));
                    }

                    differences.Add(innerDifferences);
                }
                else
                {
                    // A right declaration with no matched identifiers, or one of another kind, is
                    // new and has no left node.
                    differences.Add(new Difference(ChangeType.Added, left: null, rightDeclaration, this.leftFile, this.rightFile));
                }

                if (stopOnFirstDifference)
                {
                    return differences;
                }
            }

            return differences;
        }

        /// <summary>
        /// Compares two matched declarations that are not variable declarations. Array initializations are compared by
        /// value, so the differing nodes are the two values; any other declaration by its KRL text.
        /// </summary>
        private bool AreEqual(Declaration left, Declaration right, out IKrlNode leftNode, out IKrlNode rightNode)
        {
            if (left is ArrayInitialization leftInitialization && right is ArrayInitialization rightInitialization
                && leftInitialization.Constant != null && rightInitialization.Constant != null)
            {
                leftNode = leftInitialization.Constant;
                rightNode = rightInitialization.Constant;
                return !this.Compare(leftInitialization.Constant, rightInitialization.Constant).Any();
            }

            leftNode = left;
            rightNode = right;
            // Leading and trailing whitespace of the generated KRL text is ignored, and letter
            // case follows Options.StringComparison.
            return string.Equals(left.ToKrl().Trim(), right.ToKrl().Trim(), this.Options.StringComparison);
        }

        private IList<ICompareDifference> CompareInternal(DeclarationList left, DeclarationList right, bool stopOnFirstDifference = false)
        {
            // Every Difference created during this comparison reads these two fields, so they must
            // be set before CompareClones runs.
            this.rightFile = right.Parent as IKrlFile;
            this.leftFile = left.Parent as IKrlFile;

            // Empty lines carry no content and are dropped. The rest are cloned because matching
            // removes identifiers from right variable declarations, which would otherwise change
            // the caller's model.
            var leftDeclarations = left
                .Where(d => !(d is DeclarationEmptyLine))
                .Select(x => (Declaration)x.Clone())
                .ToList();

            var rightDeclarations = right
                .Where(d => !(d is DeclarationEmptyLine))
                .Select(x => (Declaration)x.Clone())
                .ToList();

            return this.CompareClones(leftDeclarations, rightDeclarations, stopOnFirstDifference);
        }

        private IEnumerable<ICompareDifference> CompareVariableDeclarations(VariableDeclaration leftDeclaration, IList<Declaration> rightDeclarations)
        {
            // Snapshot of the right variable declarations taken before any removal, so every
            // identifier of this left declaration searches the same set.
            var rightVariableDeclarations = rightDeclarations.OfType<VariableDeclaration>().ToArray();
            var deletedIds = new List<Id>();

            foreach (var leftId in leftDeclaration.GetIds())
            {
                if (this.TryFindMatch(rightVariableDeclarations, leftId.Name, out var rightId, out var parentDeclaration))
                {
                    // A right declaration with several identifiers stays in the list minus the
                    // matched one, so its other identifiers remain available for later left
                    // declarations. The first left declaration to match it is the one recorded.
                    if (parentDeclaration.IdentifierCount > 1)
                    {
                        parentDeclaration.Remove(rightId);
                        if (!this.modifiedVariableDeclarations.ContainsKey(parentDeclaration))
                        {
                            // Mark the right variable declaration as changed (one ID removed)
                            this.modifiedVariableDeclarations.Add(parentDeclaration, leftDeclaration);
                        }
                    }
                    else
                    {
                        // We matched an id that exactly matches the parent variable declaration. Mark this declaration as matched.
                        _ = rightDeclarations.Remove(parentDeclaration);
                        // The declaration is now fully consumed, so it must not be reported later
                        // as a partly matched declaration.
                        _ = this.modifiedVariableDeclarations.Remove(parentDeclaration);
                    }

                    Difference nameDifference = null;
                    // TryFindMatch located the identifier, but the spelling can still differ under
                    // Options.StringComparison. Such a difference is reported inside the
                    // declaration's Changed entry.
                    if (!string.Equals(leftId.Name, rightId.Name, this.Options.StringComparison))
                    {
                        nameDifference = new Difference(ChangeType.Changed, leftId, rightId, this.leftFile, this.rightFile);
                    }

                    // The whole left declaration is compared with the matched right one, and any
                    // attribute differences are nested under one Changed difference.
                    var variableDifferences = this.CompareVariableDeclarations(leftDeclaration, parentDeclaration, nameDifference).ToList();
                    if (variableDifferences.Any())
                    {
                        yield return new Difference(ChangeType.Changed, leftDeclaration, parentDeclaration, this.leftFile, this.rightFile)
                        {
                            InnerDifferences = variableDifferences
                        };
                    }
                }
                else
                {
                    deletedIds.Add(leftId.As<Id>());
                }
            }

            // When the number of unmatched identifiers reaches leftDeclaration.Count, one Deleted
            // entry for the whole declaration replaces the per-identifier entries.
            if (deletedIds.Count == leftDeclaration.Count)
            {
                // Mark the whole variable declaration as deleted
                yield return new Difference(ChangeType.Deleted, leftDeclaration, null, this.leftFile, this.rightFile);
            }
            else
            {
                foreach (var id in deletedIds)
                {
                    yield return new Difference(ChangeType.Deleted, id, null, this.leftFile, this.rightFile);
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order (type, const, global, name, initial value, then array
        /// indices), and the resulting differences are listed in that order.
        /// </summary>
        private IEnumerable<ICompareDifference> CompareVariableDeclarations(VariableDeclaration left, VariableDeclaration right, Difference nameDifference)
        {
            if (!this.AreEqual(left.Type, right.Type))
            {
                yield return new Difference(ChangeType.Changed, left.Type, right.Type, this.leftFile, this.rightFile);
            }

            if (left.Const != right.Const)
            {
                // The side without the modifier has no modifier node, so the whole declaration
                // stands in for it.
                yield return new Difference(ChangeType.Changed, left.ConstantModifier ?? (IKrlNode)left, right.ConstantModifier ?? (IKrlNode)right, this.leftFile, this.rightFile);
            }

            if (left.Global != right.Global)
            {
                yield return new Difference(ChangeType.Changed, left.GlobalModifier ?? (IKrlNode)left, right.GlobalModifier ?? (IKrlNode)right, this.leftFile, this.rightFile);
            }

            if (nameDifference != null)
            {
                yield return nameDifference;
            }

            // An initial value present on only one side is Deleted or Added. When both sides have
            // one, it is compared through Compare(IKrlConstant, IKrlConstant), which recurses into
            // aggregates.
            if (left.Constant != null)
            {
                if (right.Constant == null)
                {
                    yield return new Difference(ChangeType.Deleted, left.Constant, null, this.leftFile, this.rightFile);
                }
                else
                {
                    foreach (var difference in this.Compare(left.Constant, right.Constant))
                    {
                        yield return difference;
                    }
                }
            }
            else if (right.Constant != null)
            {
                yield return new Difference(ChangeType.Added, null, right.Constant, this.leftFile, this.rightFile);
            }

            if (left.Id.HasIndexer())
            {
                if (!right.Id.HasIndexer())
                {
                    // A left array against a right scalar is reported once, using the first left
                    // index constant.
                    yield return new Difference(ChangeType.Deleted, left.Id.As<Id>().IndexerConstants.First(), right.Id, this.leftFile, this.rightFile);
                }
                else
                {
                    // Indices are paired by position up to the left count; left indices beyond
                    // the right count are reported as deleted, and extra right indices
                    // are not reported.
                    for (var i = 0; i < left.Id.Indices.Count; i++)
                    {
                        var leftIndexer = left.Id.As<Id>().IndexerConstants.ElementAt(i);
                        if (i >= right.Id.Indices.Count)
                        {
                            yield return new Difference(ChangeType.Deleted, leftIndexer, right.Id, this.leftFile, this.rightFile);
                            continue;
                        }

                        var rightIndexer = right.Id.As<Id>().IndexerConstants.ElementAt(i);
                        // For example, left A[5,3] against right A[5]: index 0 matches, and index
                        // 1 has no right counterpart, so it is Deleted.
                        if (leftIndexer.Value != rightIndexer.Value)
                        {
                            yield return new Difference(ChangeType.Changed, leftIndexer, rightIndexer, this.leftFile, this.rightFile);
                        }
                    }
                }
            }
            else if (right.Id.HasIndexer())
            {
                // A right array against a left scalar is reported once, using the first right
                // index constant.
                yield return new Difference(ChangeType.Added, left.Id, right.Id.As<Id>().IndexerConstants.First(), this.leftFile, this.rightFile);
            }
        }
    }
}
