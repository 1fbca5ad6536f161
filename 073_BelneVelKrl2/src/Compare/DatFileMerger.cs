/*
 * Compares two KRL data files, a destination and a source, and builds a tree of merge
 * descriptions. Each description carries an action (None, Change, Add or Delete) and a delegate
 * that, when executed, edits the destination object model toward the source. Merge parses both
 * texts with one shared error strategy, normalizes both declaration lists and walks the
 * destination list. Each destination declaration is matched to a source declaration and handed to
 * a comparer for its kind: variables, arrays, enums, structs, signals, external declarations or
 * channels. The destination is not edited until a description's Execute runs, but the source model
 * and the source list are rearranged while the comparison runs. The fields hold per-call state
 * that later Execute calls and AddDeclaration rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Compare
{
    /// <summary>
    /// Options, AreEqual, StatementIsIgnored, FindMatchingDeclaration, TryFindMatch and
    /// GetAllMembers are used here but not declared in this class.
    /// </summary>
    internal class DatFileMerger : ComparerBase, IDatFileMerger
    {
        /// <summary>
        /// Maps a source variable declaration that lost some identifiers to matches onto the
        /// destination declaration that matched it first. In the leftover pass of
        /// CompareDeclarations, its remaining identifiers are added to that destination declaration
        /// rather than being added as a new declaration. Example: destination A, B and source A, C;
        /// A's match removes A from the source declaration and records it, so C later becomes an
        /// AddId on the destination declaration. Entries are removed when they are consumed or when
        /// the source declaration is matched whole.
        /// </summary>
        private readonly Dictionary<VariableDeclaration, VariableDeclaration> modifiedVariableDeclarations = new Dictionary<VariableDeclaration, VariableDeclaration>();
        /// <summary>
        /// Set by each string-based Merge call and copied into every description and into the
        /// resulting run, so each description refers to the documents of the call that created it.
        /// </summary>
        private TextDocument destinationDocument;
        /// <summary>
        /// Kept because AddDeclaration runs later, when an Add description executes, and must
        /// insert into this file's declaration list.
        /// </summary>
        private IDatFile destinationFile;
        /// <summary>
        /// Collects syntax errors from both parses. The private Merge checks HasErrors on it before
        /// comparing anything.
        /// </summary>
        private MergeErrorStrategy errorStrategy;
        private TextDocument sourceDocument;
        private IDatFile sourceFile;

        /// <summary>
        /// Falls back to default Options, which supply the string comparison and the fold insertion
        /// strategy.
        /// </summary>
        public DatFileMerger()
            : this(new Options())
        {
        }

        /// <summary>
        /// Throws ArgumentNullException for null options, so Options is never null afterwards.
        /// </summary>
        public DatFileMerger(Options options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            Options = options;
        }

        /// <summary>
        /// Raised through OnMergeError for each error the error strategy reports while parsing; the
        /// sender is passed through unchanged.
        /// </summary>
        public event EventHandler<MergeErrorEventArgs> MergeError;

        /// <summary>
        /// Parses both texts, keeps the parsed data files in fields and runs the private Merge. The
        /// handler is attached before parsing, so errors from either text reach MergeError. When
        /// either parse reported errors, the returned run carries those errors and no differences.
        /// </summary>
        public IMergeRun Merge(string destinationKrlCode, string sourceKrlCode, string destinationFilePath, string sourceFilePath)
        {
            destinationDocument = new TextDocument(destinationKrlCode);
            sourceDocument = new TextDocument(sourceKrlCode);

            // A fresh strategy per call means HasErrors and SyntaxErrors reflect only these two
            // parses.
            errorStrategy = new MergeErrorStrategy();
            errorStrategy.MergeError += OnMergeError;

            // Side is set to Destination before the destination parse and switched to Source
            // before the source parse, so the strategy knows which text is being read.
            errorStrategy.Side = MergeSide.Destination;
            var destinationModule = new KrlModel(errorStrategy).Parse(destinationFilePath, destinationKrlCode);

            errorStrategy.Side = MergeSide.Source;
            var sourceModule = new KrlModel(errorStrategy).Parse(sourceFilePath, sourceKrlCode);
            
            // Only the data-file part of each parsed module takes part in the merge.
            destinationFile = destinationModule.DatFile;
            sourceFile = sourceModule.DatFile;
            return this.Merge(destinationFile, sourceFile);
        }

        /// <summary>
        /// Uses fixed file names for both sides when the caller has no paths.
        /// </summary>
        public IMergeRun Merge(string destinationKrlCode, string sourceKrlCode)
        {
            return Merge(destinationKrlCode, sourceKrlCode, "Destination.dat", "Source.dat");
        }

        /// <summary>
        /// Execute delegate for composite descriptions: runs each child's Execute in list order.
        /// Children with action None carry empty delegates, so only the real changes take effect.
        /// </summary>
        private static void ExecuteChildren(IMergeElementDescription element)
        {
            foreach (var child in element.ChildElements)
            {
                child.Execute();
            }
        }

        /// <summary>
        /// Applies changeAction so that only the identifier named by source.Identifier is affected.
        /// When the destination declares several identifiers, that one is first split into its own
        /// declaration. Example: destination DECL INT A, B and source DECL REAL B give a new
        /// declaration B next to A, and only B gets the new type, GLOBAL or CONST.
        /// </summary>
        private static void ExecuteSpliteRequiredAction(VariableDeclaration destination, VariableDeclaration source, Action<VariableDeclaration, VariableDeclaration> changeAction)
        {
            if (destination.Count > 1)
            {
                var newVariable = SplitDeclaration(destination, source.Identifier);
                changeAction(newVariable, source);
            }
            else
            {
                changeAction(destination, source);
            }
        }

        /// <summary>
        /// Moves the identifier named requiredId out of a multi-identifier declaration into a clone
        /// that holds only that identifier. The clone is inserted right after the original, and the
        /// original keeps the rest. Example: A, B, C split on B leaves A, C and inserts B after it.
        /// A declaration with one identifier is returned as is. A parent that is not a
        /// DeclarationList throws InvalidOperationException.
        /// </summary>
        private static VariableDeclaration SplitDeclaration(VariableDeclaration variableDeclaration, string requiredId)
        {
            var declarationList = variableDeclaration.Parent as DeclarationList;
            if (declarationList == null)
            {
                throw new InvalidOperationException("VariableDeclaration must have a declaration list as parent");
            }

            if (variableDeclaration.Count == 1)
            {
                return variableDeclaration;
            }

            var newDeclaration = (VariableDeclaration)variableDeclaration.Clone();
            // The position is taken before the identifier is removed, so the clone lands directly
            // after the original.
            var position = declarationList.IndexOf(variableDeclaration) + 1;

            // The identifier found here is removed from the original. Its Name, not requiredId, is
            // what the clone is filtered by below.
            var requiredIdentifier = variableDeclaration.GetId(requiredId);
            variableDeclaration.Remove(requiredIdentifier);

            newDeclaration.Parent = variableDeclaration;
            // remove Ids from new Declaration until newDeclaration has only originalIdentifier in it
            foreach (var identifier in newDeclaration.GetIds().ToArray())
            {
                // Iterates a ToArray snapshot so Remove does not disturb enumeration. Names are
                // compared case-insensitively whatever Options.StringComparison says.
                if (!string.Equals(identifier.Name, requiredIdentifier.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    newDeclaration.Remove(identifier);
                }
            }
            
            // Inserting at index + 1 keeps the split-off declaration next to its siblings in the
            // file.
            declarationList.Insert(position, newDeclaration);
            return newDeclaration;
        }

        /// <summary>
        /// Places a source declaration into the destination list. If the declaration sits inside a
        /// fold, a destination fold with the same Value (ignoring case) is looked up. With
        /// CreateSourceFold, a missing fold is created at the end of the list. With MergeInsideFold
        /// or CreateSourceFold, the declaration goes inside the fold. In every other case it is
        /// appended to the end.
        /// </summary>
        private void AddDeclaration(Declaration rightDeclaration)
        {
            var surroundingFold = rightDeclaration.ParentFold;
            // if the source-declaration was surrounded by a fold, search the destination file for a fold with the same name
            if (surroundingFold != null)
            {
                // Only folds that are direct entries of the destination declaration list are
                // searched.
                var surroundingFoldDestination = destinationFile.DeclarationList.OfType<DeclarationFold>().FirstOrDefault(x => string.Equals(x.Value, surroundingFold.Value, StringComparison.InvariantCultureIgnoreCase));
                if (surroundingFoldDestination == null && (Options.InsertionStrategy & InsertionStrategy.CreateSourceFold) == InsertionStrategy.CreateSourceFold)
                {
                    // The new fold and its end marker are appended as a pair, so the insertion
                    // below can place the declaration between them.
                    surroundingFoldDestination = new DeclarationFold { Value = surroundingFold.Value };
                    surroundingFoldDestination.SetEndFold(new DeclarationFoldEnd());
                    destinationFile.DeclarationList.Add(surroundingFoldDestination);
                    destinationFile.DeclarationList.Add(surroundingFoldDestination.EndFold);
                }

                // A bitwise test: either flag enables insertion inside a found or newly created
                // fold.
                if (surroundingFoldDestination != null && (Options.InsertionStrategy & (InsertionStrategy.MergeInsideFold | InsertionStrategy.CreateSourceFold)) > 0)
                {
                    if (surroundingFoldDestination.EndFold == null)
                    {
                        // A fold without an end marker gets the declaration directly after its
                        // header.
                        var insertionIndex = destinationFile.DeclarationList.IndexOf(surroundingFoldDestination) + 1;
                        if (insertionIndex >= 0)
                        {
                            destinationFile.DeclarationList.Insert(insertionIndex, rightDeclaration);
                            return;
                        }
                    }
                    else
                    {
                        // Inserting at the end marker's index places the declaration last inside
                        // the fold. If the marker is not in the list, IndexOf gives -1 and the
                        // code falls through to appending.
                        var insertionIndex = destinationFile.DeclarationList.IndexOf(surroundingFoldDestination.EndFold);
                        if (insertionIndex >= 0)
                        {
                            destinationFile.DeclarationList.Insert(insertionIndex, rightDeclaration);
                            return;
                        }
                    }
                }
            }
            
            // Reached when there is no fold, no matching fold, or the insertion strategy does not
            // allow insertion inside folds.
            destinationFile.DeclarationList.Add(rightDeclaration);
        }

        /// <summary>
        /// Compares the array name under Options.StringComparison and the initial value through
        /// Compare. The result is true only when every collected description is None. A name change
        /// writes right.ArrayName into the destination id.
        /// </summary>
        private bool AreArrayInitializationsEqual(ArrayInitialization left, ArrayInitialization right, out IList<IMergeElementDescription> elements)
        {
            elements = new List<IMergeElementDescription>();
            if (!string.Equals(left.IdReference.Name, right.IdReference.Name, Options.StringComparison))
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left.IdReference, right.IdReference, x => left.IdReference.Id.Name = right.ArrayName));
            }

            // Compare yields a None entry for equal non-real values, so elements can be non-empty
            // while the method still returns true.
            foreach (var childElement in Compare(left.Constant, right.Constant))
            {
                elements.Add(childElement);
            }

            return elements.All(x => x.Action == MergeAction.None);
        }

        /// <summary>
        /// Channels are compared by their rendered KRL text. Any difference becomes one Change that
        /// replaces the whole destination channel, and equality means no element was added.
        /// </summary>
        private bool AreChannelDeclarationsEqual(Channel left, Channel right, out IList<IMergeElementDescription> elements)
        {
            elements = new List<IMergeElementDescription>();
            if (!string.Equals(left.ToKrl(), right.ToKrl(), Options.StringComparison))
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left, right, x => left.ReplaceWith(right)));
            }

            return elements.Count == 0;
        }

        /// <summary>
        /// Dispatches on the runtime type of left and casts right to the same type. A right of
        /// another kind throws InvalidCastException, and a kind not listed here throws
        /// NotImplementedException. Each branch fills innerElements, which become the children of
        /// the declaration's description.
        /// </summary>
        private bool AreDeclarationsEqual(Declaration left, Declaration right, out IList<IMergeElementDescription> innerElements)
        {
            var leftArrayInitialization = left as ArrayInitialization;
            if (leftArrayInitialization != null)
            {
                return AreArrayInitializationsEqual(leftArrayInitialization, (ArrayInitialization)right, out innerElements);
            }

            var leftEnumDeclaration = left as EnumDeclaration;
            if (leftEnumDeclaration != null)
            {
                return AreEnumerationsEqual(leftEnumDeclaration, (EnumDeclaration)right, out innerElements);
            }

            var leftStrucDeclaration = left as StrucDeclaration;
            if (leftStrucDeclaration != null)
            {
                return AreStructsEqual(leftStrucDeclaration, (StrucDeclaration)right, out innerElements);
            }

            var leftSignal = left as Signal;
            if (leftSignal != null)
            {
                return AreSignalsEqual(leftSignal, (Signal)right, out innerElements);
            }

            var leftExtBase = left as ExtBase;
            if (leftExtBase != null)
            {
                return AreExtDeclarationsEqual(leftExtBase, (ExtBase)right, out innerElements);
            }

            var leftChannel = left as Channel;
            if (leftChannel != null)
            {
                return AreChannelDeclarationsEqual(leftChannel, (Channel)right, out innerElements);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Compares an enum's GLOBAL modifier, its name and its items. Items are matched by name
        /// ignoring case. Unmatched destination items are deleted, and leftover source items are
        /// inserted at their source position. Returns true only when every description is None.
        /// </summary>
        private bool AreEnumerationsEqual(EnumDeclaration left, EnumDeclaration right, out IList<IMergeElementDescription> elements)
        {
            elements = new List<IMergeElementDescription>();
            // When the GLOBAL flags differ, an Add creates a new Global if the destination lacks
            // one; otherwise a Delete clears it. When both have one, a None entry is recorded.
            if (left.Global != right.Global)
            {
                if (left.GlobalModifier == null)
                {
                    elements.Add(CreateMergeDescription(MergeAction.Add, null, right.GlobalModifier, x => left.GlobalModifier = new Global()));
                }
                else
                {
                    elements.Add(CreateMergeDescription(MergeAction.Delete, left.GlobalModifier, null, x => left.GlobalModifier = null));
                }
            }
            else if (left.GlobalModifier != null)
            {
                elements.Add(CreateMergeDescription(MergeAction.None, left.GlobalModifier, right.GlobalModifier, x => { }));
            }

            if (!string.Equals(left.Name, right.Name, Options.StringComparison))
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left.Id, right.Id, x => left.Id.Name = right.Id.Name));
            }
            else
            {
                elements.Add(CreateMergeDescription(MergeAction.None, left.Id, right.Id, x => { }));
            }

            // Works on copies: destination items are consumed from the front, and each source item
            // is removed once matched, so it pairs with at most one destination item.
            List<IKrlEnumItem> leftMembers = left.Items.ToList();
            List<IKrlEnumItem> rightMembers = right.Items.ToList();
            while (leftMembers.Count > 0)
            {
                var leftMember = leftMembers[0];
                leftMembers.RemoveAt(0);
                
                var rightMember = rightMembers.FirstOrDefault(x => string.Equals(x.Name, leftMember.Name, StringComparison.InvariantCultureIgnoreCase));
                if (rightMember == null)
                {
                    elements.Add(CreateMergeDescription(MergeAction.Delete, leftMember, null, x => left.RemoveMember(leftMember)));
                }
                else
                {
                    rightMembers.Remove(rightMember);
                    // Because the lookup ignores case, the two names here differ at most in case.
                    // Under a case-sensitive Options.StringComparison, left Red and right RED
                    // become a Change that copies RED.
                    if (string.Equals(leftMember.Name, rightMember.Name, Options.StringComparison))
                    {
                        elements.Add(CreateMergeDescription(MergeAction.None, leftMember, rightMember, x => { }));
                    }
                    else
                    {
                        elements.Add(CreateMergeDescription(MergeAction.Change, leftMember, rightMember, x => leftMember.As<EnumerationItem>().Name = rightMember.Name));
                    }
                }
            }

            foreach (var rightMember in rightMembers)
            {
                // right.IndexOf is evaluated when the description executes, so the item goes to
                // its index in the source enum at that moment.
                elements.Add(CreateMergeDescription(MergeAction.Add, null, rightMember, x => left.InsertMember(right.IndexOf(rightMember), rightMember)));
            }

            return elements.All(x => x.Action == MergeAction.None);
        }
        
        /// <summary>
        /// Compares external declarations. If the destination is an EXTFCT and the source is not, a
        /// single Change replaces the whole declaration and false is returned at once. Otherwise it
        /// compares the function return type, the name and the parameter lists, and returns true
        /// only when no element was collected.
        /// </summary>
        private bool AreExtDeclarationsEqual(ExtBase left, ExtBase right, out IList<IMergeElementDescription> elements)
        {
            elements = new List<IMergeElementDescription>();
            var leftExtFct = left as ExtFct;
            if (leftExtFct != null)
            {
                var rightExtFct = right as ExtFct;
                if (rightExtFct == null)
                {
                    elements.Add(CreateMergeDescription(MergeAction.Change, left, right, x => left.ReplaceWith(right)));
                    return false;
                }

                // Return types are compared with object.Equals, and the change assigns the source
                // type object.
                if (!Equals(leftExtFct.Type, rightExtFct.Type))
                {
                    elements.Add(CreateMergeDescription(MergeAction.Change, leftExtFct.Type, leftExtFct.Type, x => leftExtFct.Type = rightExtFct.Type));
                }
            }

            if (!string.Equals(left.Id.Name, right.Id.Name, Options.StringComparison))
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left.Id, right.Id, x =>
                {
                    left.Id.Name = right.Id.Name;
                    // The function's own name is renamed together with the id, so both stay in
                    // step.
                    if (left.Function != null)
                    {
                        left.Function.Name = right.Id.Name;
                    }
                }));
            }

            // A destination function whose source counterpart has none becomes a Change that sets
            // Function to null. Otherwise only parameter differences are added.
            if (left.Function != null)
            {
                if (right.Function == null)
                {
                    elements.Add(CreateMergeDescription(MergeAction.Change, left.Function, right, x => left.Function = null));
                }
                else
                {
                    IList<IMergeElementDescription> parameterDifferences;
                    if (!AreParametersEqual(left.Function.ParameterDefinitions, right.Function.ParameterDefinitions, out parameterDifferences))
                    {
                        foreach (var difference in parameterDifferences)
                        {
                            elements.Add(difference);
                        }
                    }
                }
            }

            return elements.Count == 0;
        }

        /// <summary>
        /// Compares parameter lists by position: the first parameter pairs with the first, and so
        /// on. For each pair the name (Options.StringComparison), the modifier name (ignoring case)
        /// and the type (Equals) are compared. Destination extras are deleted and source extras are
        /// appended. Example: left A:IN, B:OUT against right A:OUT gives a modifier Change for A
        /// and a Delete for B.
        /// </summary>
        private bool AreParametersEqual(IList<IKrlParameterDefinition> left, IList<IKrlParameterDefinition> right, out IList<IMergeElementDescription> elements)
        {
            // Working copies are consumed from the front, while the loop counts over the original
            // left list.
            var rightParameters = right.ToList();
            var leftParameters = left.ToList();

            elements = new List<IMergeElementDescription>();
            for (int i = 0; i < left.Count; i++)
            {
                IKrlParameterDefinition rightParameter;
                var leftParameter = leftParameters[0];
                leftParameters.Remove(leftParameter);

                if (rightParameters.Count == 0)
                {
                    elements.Add(CreateMergeDescription(MergeAction.Delete, leftParameter, null, x => left.Remove(leftParameter)));
                    continue;
                }

                rightParameter = rightParameters[0];
                rightParameters.Remove(rightParameter);

                if (!string.Equals(leftParameter.Id.Name, rightParameter.Id.Name, Options.StringComparison))
                {
                    elements.Add(CreateMergeDescription(MergeAction.Change, leftParameter.Id, rightParameter.Id, x => ((Id)leftParameter.Id).Name = rightParameter.Id.Name));
                }

                if (!string.Equals(leftParameter.Modifier.Name, rightParameter.Modifier.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The change copies the In flag, not the modifier node.
                    elements.Add(CreateMergeDescription(MergeAction.Change, leftParameter.Modifier, rightParameter.Modifier, x => leftParameter.In = rightParameter.In));
                }

                if (!Equals(leftParameter.Type, rightParameter.Type))
                {
                    // The parameter object must implement IDataTypedItemInternal for SetType;
                    // otherwise the cast throws when the delegate runs.
                    elements.Add(CreateMergeDescription(MergeAction.Change, leftParameter.Type, rightParameter.Type, x => ((IDataTypedItemInternal)leftParameter).SetType(rightParameter.Type)));
                }
            }

            foreach (var parameter in rightParameters)
            {
                // Added parameters go to the end of the destination list.
                elements.Add(CreateMergeDescription(MergeAction.Add, null, parameter, x => left.Add(parameter)));
            }

            return elements.Count == 0;
        }

        /// <summary>
        /// Compares a signal's GLOBAL modifier, name, start IO direction and index, and optional
        /// end IO. Nearly every aspect yields a description even when equal, so the result depends
        /// on all of them being None.
        /// </summary>
        private bool AreSignalsEqual(Signal left, Signal right, out IList<IMergeElementDescription> elements)
        {
            elements = new List<IMergeElementDescription>();
            if (left.Global != right.Global)
            {
                if (left.GlobalModifier == null)
                {
                    elements.Add(CreateMergeDescription(MergeAction.Add, null, right.GlobalModifier, x => left.GlobalModifier = new Global()));
                }
                else
                {
                    elements.Add(CreateMergeDescription(MergeAction.Delete, left.GlobalModifier, null, x => left.GlobalModifier = null));
                }
            }
            else if (left.GlobalModifier != null)
            {
                elements.Add(CreateMergeDescription(MergeAction.None, left.GlobalModifier, right.GlobalModifier, x => { }));
            }

            // The name is compared under Options.StringComparison. On a difference, the
            // destination id takes the source name.
            if (string.Equals(left.Identifier.Name, right.Identifier.Name, Options.StringComparison))
            {
                elements.Add(CreateMergeDescription(MergeAction.None, left.Id, left.Id, x => { }));
            }
            else
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left.Id, left.Id, x => left.Id.As<Id>().Name = right.Id.Name));
            }

            // Direction, through the In flag, and index are compared separately, so a signal that
            // only moves to another index changes only the index.
            if (left.StartIo.In != right.StartIo.In)
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left.StartIo, right.StartIo, x => left.StartIo.In = right.StartIo.In));
            }
            else
            {
                elements.Add(CreateMergeDescription(MergeAction.None, left.StartIo, right.StartIo, x => { }));
            }

            if (left.StartIo.Index != right.StartIo.Index)
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left.StartIo.Indexer, right.StartIo.Indexer, x => left.StartIo.Index = right.StartIo.Index));
            }
            else
            {
                elements.Add(CreateMergeDescription(MergeAction.None, left.StartIo.Indexer, right.StartIo.Indexer, x => { }));
            }

            // End IO: only the destination has one, so it is deleted; only the source has one, so
            // it is added; both have one, so direction and index are compared. The changed flag
            // ensures a single None entry when both parts match.
            if (left.EndIo != null)
            {
                if (right.EndIo == null)
                {
                    elements.Add(CreateMergeDescription(MergeAction.Delete, left.EndIo, null, x => left.EndIo = null));
                }
                else
                {
                    var changed = false;
                    if (left.EndIo.In != right.EndIo.In)
                    {
                        changed = true;
                        elements.Add(CreateMergeDescription(MergeAction.Change, left.EndIo, right.EndIo, x => left.EndIo.In = right.EndIo.In));
                    }

                    if (left.EndIo.Index != right.EndIo.Index)
                    {
                        changed = true;
                        elements.Add(CreateMergeDescription(MergeAction.Change, left.EndIo.Indexer, right.EndIo.Indexer, x => left.EndIo.Index = right.EndIo.Index));
                    }

                    if (!changed)
                    {
                        elements.Add(CreateMergeDescription(MergeAction.None, left.EndIo, right.EndIo, x => { }));
                    }
                }
            }
            else if (right.EndIo != null)
            {
                // The source's EndIo object itself is assigned to the destination.
                elements.Add(CreateMergeDescription(MergeAction.Add, null, right.EndIo, x => left.EndIo = right.EndIo));
            }

            return elements.All(x => x.Action == MergeAction.None);
        }

        /// <summary>
        /// Compares a struct's name and members. Members are flattened by GetAllMembers into
        /// entries with Member, Identifier and Type, and entries are matched by identifier name
        /// ignoring case. Each matched pair becomes a composite description for type and indices.
        /// Unmatched destination entries are deleted and leftover source members are added.
        /// </summary>
        private bool AreStructsEqual(StrucDeclaration left, StrucDeclaration right, out IList<IMergeElementDescription> elements)
        {
            elements = new List<IMergeElementDescription>();
            if (!string.Equals(left.Name, right.Name, Options.StringComparison))
            {
                elements.Add(CreateMergeDescription(MergeAction.Change, left.Id, right.Id, x => left.Id.Name = right.Id.Name));
            }
            else
            {
                elements.Add(CreateMergeDescription(MergeAction.None, left.Id, right.Id, x => { }));
            }

            var leftMembers = GetAllMembers(left);
            var rightMembers = GetAllMembers(right);
            while (leftMembers.Count > 0)
            {
                var leftMember = leftMembers[0];
                leftMembers.RemoveAt(0);

                var rightMember = rightMembers.FirstOrDefault(m => string.Equals(m.Identifier.Name, leftMember.Identifier.Name, StringComparison.InvariantCultureIgnoreCase));
                if (rightMember == null)
                {
                    // The Delete targets the whole member when it declares one identifier,
                    // otherwise only this identifier. The same test is repeated when the delegate
                    // runs, against the member's state at that moment.
                    elements.Add(CreateMergeDescription(MergeAction.Delete, leftMember.Member.IdentifierCount == 1 ? leftMember.Member : leftMember.Identifier, null, x =>
                    {
                        if (leftMember.Member.IdentifierCount == 1)
                        {
                            left.RemoveMember(leftMember.Member);
                        }
                        else
                        {
                            leftMember.Member.RemoveIdentifier(leftMember.Identifier);
                        }
                    }));
                    continue;
                }

                // Every matched member gets its own child list, so its description can run just
                // its own changes through ExecuteChildren.
                var innerElements = new List<IMergeElementDescription>();
                if (!Equals(leftMember.Type, rightMember.Type))
                {
                    innerElements.Add(CreateMergeDescription(MergeAction.Change, leftMember.Type, rightMember.Type, x => leftMember.Member.SetType(rightMember.Type)));
                }
                else
                {
                    innerElements.Add(CreateMergeDescription(MergeAction.None, leftMember.Type, rightMember.Type, x => { }));
                }

                var leftIndexer = leftMember.Identifier.IndexerConstants.ToList();
                var rightIndexer = rightMember.Identifier.IndexerConstants.ToList();
                // Indices are compared by position. Destination indices beyond the source count
                // are deleted, differing values are replaced by the source entry, and extra source
                // indices are appended below.
                for (int i = 0; i < leftIndexer.Count; i++)
                {
                    var leftIndex = leftIndexer[i];
                    if (rightIndexer.Count <= i)
                    {
                        var index = i;
                        // i is copied into a local because a for-loop variable is shared by all
                        // closures. Without the copy, every delegate would see the final value of
                        // i.
                        innerElements.Add(CreateMergeDescription(MergeAction.Delete, leftIndex, null, x => leftMember.Identifier.Indices.RemoveAt(index)));
                        continue;
                    }

                    var rightIndex = rightIndexer[i];
                    if (leftIndex.Value != rightIndex.Value)
                    {
                        var index = i;
                        innerElements.Add(CreateMergeDescription(MergeAction.Change, leftIndex, rightIndex, x => leftMember.Identifier.Indices[index] = rightMember.Identifier.Indices[index]));
                    }
                }

                foreach (var rightIndex in rightIndexer.Skip(leftIndexer.Count))
                {
                    innerElements.Add(CreateMergeDescription(MergeAction.Add, null, rightIndex, x => leftMember.Identifier.Indices.Add(rightIndex.Value)));
                }

                // The member is marked Change when any child is not None, and its execution runs
                // the children in order.
                elements.Add(CreateMergeDescription(innerElements.Any(x => x.Action != MergeAction.None) ? MergeAction.Change : MergeAction.None, leftMember.Member, rightMember.Member, ExecuteChildren, innerElements));
                // Removing the matched source member leaves only source-only members for the Add
                // loop.
                rightMembers.Remove(rightMember);
            }

            foreach (var rightMember in rightMembers)
            {
                elements.Add(CreateMergeDescription(MergeAction.Add, null, rightMember.Member, x => left.AddMember(rightMember.Member)));
            }
            
            return elements.All(x => x.Action == MergeAction.None);
        }

        /// <summary>
        /// Copies the source CONST modifier as a clone, or null when the source has none, so the
        /// same delegate serves both Add and Delete.
        /// </summary>
        private void ChangeConst(VariableDeclaration destination, VariableDeclaration source)
        {
            destination.ConstantModifier = (Const)source.ConstantModifier?.Clone();
        }

        /// <summary>
        /// Copies a source constant's value into the destination. A simple Constant gets the value
        /// through SetValue. If that throws, the whole source constant is assigned to the
        /// destination's IConstantHolding parent. Without such a parent the exception is rethrown.
        /// When the destination is not a Constant, the try block does nothing.
        /// </summary>
        private void ChangeConstantValue(IKrlConstant destination, IKrlConstant source)
        {
            try
            {
                var destinationConst = destination as Constant;
                if (destinationConst != null)
                {
                    destinationConst.SetValue(source.GetValue());
                }
            }
            catch (Exception)
            {
                // the value could not be set -> replace the whole constant (e.g. constant aggregate)
                var initializationTarget = destination.Parent as IConstantHolding;
                if (initializationTarget != null)
                {
                    initializationTarget.Constant = source;
                }
                else
                {
                    // throw; rethrows the original exception with its stack trace.
                    throw;
                }
            }
        }

        /// <summary>
        /// Mirrors ChangeConst for the GLOBAL modifier: a clone of the source's modifier, or null.
        /// </summary>
        private void ChangeGlobal(VariableDeclaration destination, VariableDeclaration source)
        {
            destination.GlobalModifier = (Global)source.GlobalModifier?.Clone();
        }

        /// <summary>
        /// Compares two constants. When both are aggregates, one composite from CompareAggregates
        /// is yielded. Otherwise the raw values are compared. If either is a double, both are
        /// converted and compared with AreEqual; for example, integer 1 and real 1.0 become 1.0 and
        /// 1.0. Equal doubles yield nothing. Other values use object.Equals and yield None when
        /// equal.
        /// </summary>
        private IEnumerable<IMergeElementDescription> Compare(IKrlConstant destination, IKrlConstant source)
        {
            var destinationAggregate = destination as ConstantAggregate;
            if (destinationAggregate != null)
            {
                var sourceAggregate = source as ConstantAggregate;
                if (sourceAggregate != null)
                {
                    yield return CompareAggregates(destinationAggregate.Value, sourceAggregate.Value);
                    yield break;
                }
            }

            var destinationValue = destination.GetValue();
            var sourceValue = source.GetValue();

            if (destinationValue is double || sourceValue is double)
            {
                if (!AreEqual(Convert.ToDouble(destinationValue), Convert.ToDouble(sourceValue)))
                {
                    yield return CreateMergeDescription(MergeAction.Change, destination, source, x => ChangeConstantValue(destination, source));
                }
            }
            else
            {
                // object.Equals on boxed values is false for equal numbers of different types,
                // such as an int and a bool, which therefore become a Change.
                if (!Equals(destinationValue, sourceValue))
                {
                    yield return CreateMergeDescription(MergeAction.Change, destination, source, x => ChangeConstantValue(destination, source));
                }
                else
                {
                    yield return CreateMergeDescription(MergeAction.None, destination, source, x => { });
                }
            }
        }

        /// <summary>
        /// Compares aggregate components by identifier, ignoring case. A matched pair gets a
        /// composite of a name entry and the value comparison from Compare, recursing for nested
        /// aggregates. Unmatched destination components are deleted and leftover source components
        /// are appended. The returned composite is Change when any child is not None.
        /// </summary>
        private IMergeElementDescription CompareAggregates(Aggregate destination, Aggregate source)
        {
            var result = new List<IMergeElementDescription>();
            var destinationComponents = destination.Components.ToList();
            var sourceComponents = source.Components.ToList();
            while (destinationComponents.Count > 0)
            {
                var destinationComponent = destinationComponents[0];
                destinationComponents.RemoveAt(0);

                var sourceComponent = sourceComponents.FirstOrDefault(c => string.Equals(c.Identifier, destinationComponent.Identifier, StringComparison.InvariantCultureIgnoreCase));
                if (sourceComponent != null)
                {
                    sourceComponents.Remove(sourceComponent);

                    var childElements = new List<IMergeElementDescription>();
                    // The lookup ignored case, so this only detects a difference in case under a
                    // case-sensitive Options.StringComparison.
                    if (!string.Equals(destinationComponent.Identifier, sourceComponent.Identifier, Options.StringComparison))
                    {
                        childElements.Add(CreateMergeDescription(MergeAction.Change, destinationComponent.IdReference, sourceComponent.IdReference, x => destinationComponent.IdReference.Id.Name = sourceComponent.Identifier));
                    }
                    else
                    {
                        childElements.Add(CreateMergeDescription(MergeAction.None, destinationComponent.IdReference, sourceComponent.IdReference, x => { }));
                    }

                    foreach (var childElement in Compare(destinationComponent.Constant, sourceComponent.Constant))
                    {
                        childElements.Add(childElement);
                    }

                    result.Add(CreateMergeDescription(childElements.Any(c => c.Action != MergeAction.None) ? MergeAction.Change : MergeAction.None, destinationComponent, sourceComponent, ExecuteChildren, childElements));
                }
                else
                {
                    // Removal happens on destination.Components when the delegate runs, not during
                    // the comparison.
                    result.Add(CreateMergeDescription(MergeAction.Delete, destinationComponent, null, x => destination.Components.Remove(destinationComponent)));
                }
            }

            foreach (var remainingComponent in sourceComponents)
            {
                result.Add(CreateMergeDescription(MergeAction.Add, null, remainingComponent, x => destination.Components.Add(remainingComponent)));
            }

            return CreateMergeDescription(result.Any(c => c.Action != MergeAction.None) ? MergeAction.Change : MergeAction.None, destination, source, ExecuteChildren, result);
        }

        /// <summary>
        /// Consumes the destination list from the front and skips ignored statements. Variable
        /// declarations are compared per identifier; other declarations are paired by
        /// FindMatchingDeclaration and compared by kind, or deleted when unmatched. Leftover source
        /// declarations are added afterwards. Both lists passed in are modified.
        /// </summary>
        private IList<IMergeElementDescription> CompareDeclarations(IList<Declaration> leftDeclarations, IList<Declaration> rightDeclarations)
        {
            IList<IMergeElementDescription> elementDescriptions = new List<IMergeElementDescription>();
            while (leftDeclarations.Count > 0)
            {
                var leftDeclaration = leftDeclarations[0];
                leftDeclarations.RemoveAt(0);

                if (StatementIsIgnored(leftDeclaration))
                {
                    continue;
                }

                var leftVariableDeclaration = leftDeclaration as VariableDeclaration;
                if (leftVariableDeclaration != null)
                {
                    // The lazy CompareVariableDeclarations iterator is fully enumerated here. Its
                    // removals from rightDeclarations and its entries in
                    // modifiedVariableDeclarations therefore exist before the leftover pass.
                    foreach (var differences in CompareVariableDeclarations(leftVariableDeclaration, rightDeclarations))
                    {
                        elementDescriptions.Add(differences);
                    }
                }
                else
                {
                    var matchedDeclaration = FindMatchingDeclaration(rightDeclarations, leftDeclaration);
                    if (matchedDeclaration != null)
                    {
                        // The matched declaration is removed so it cannot pair with a later
                        // destination declaration or be added again.
                        rightDeclarations.Remove(matchedDeclaration);
                        IList<IMergeElementDescription> innerElements;
                        var equals = AreDeclarationsEqual(leftDeclaration, matchedDeclaration, out innerElements);
                        // The description executes its inner elements, so only the changes found
                        // by the kind-specific comparer are applied.
                        elementDescriptions.Add(CreateMergeDescription(equals ? MergeAction.None : MergeAction.Change, leftDeclaration, matchedDeclaration, ExecuteChildren, innerElements));
                    }
                    else
                    {
                        // Remove() takes the declaration out of its container when the delegate
                        // runs.
                        elementDescriptions.Add(CreateMergeDescription(MergeAction.Delete, leftDeclaration, null, x => leftDeclaration.Remove()));
                    }
                }
            }
            // DECLARATION IS MISSING IN LEFT SIDE
            foreach (var rightDeclaration in rightDeclarations)
            {
                if (StatementIsIgnored(rightDeclaration))
                {
                    continue;
                }

                var rightVariableDeclaration = rightDeclaration as VariableDeclaration;
                // A source declaration recorded in modifiedVariableDeclarations contributes its
                // remaining identifiers to the destination declaration recorded for it, each
                // through its own Add calling AddId. Its entry is removed so it is consumed once.
                if (rightVariableDeclaration != null && modifiedVariableDeclarations.ContainsKey(rightVariableDeclaration))
                {
                    var original = modifiedVariableDeclarations[rightVariableDeclaration];
                    modifiedVariableDeclarations.Remove(rightVariableDeclaration);

                    foreach (var id in rightVariableDeclaration.GetIds())
                    {
                        elementDescriptions.Add(CreateMergeDescription(MergeAction.Add, original, id, x => original.AddId(id)));
                    }
                }
                else
                {
                    // Other source-only declarations go through AddDeclaration, which handles fold
                    // placement when executed.
                    elementDescriptions.Add(CreateMergeDescription(MergeAction.Add, null, rightDeclaration, x => AddDeclaration(rightDeclaration)));
                }
            }

            return elementDescriptions;
        }

        /// <summary>
        /// Returns None when the names are equal under Options.StringComparison. Otherwise it
        /// returns a Change that copies the source spelling into the destination id.
        /// </summary>
        private MergeDescription CompareNames(Id id, Id matchedId)
        {
            var isUnchanged = string.Equals(id.Name, matchedId.Name, Options.StringComparison);
            if (isUnchanged)
            {
                return CreateMergeDescription(MergeAction.None, id, matchedId, x => { });
            }

            return CreateMergeDescription(MergeAction.Change, id, matchedId, x => id.Name = matchedId.Name);
        }

        /// <summary>
        /// An equal type gives a None entry with an empty delegate. A different type changes only
        /// the matched identifier, through ExecuteSpliteRequiredAction, so siblings in a
        /// multi-identifier declaration keep their type.
        /// </summary>
        private IMergeElementDescription CompareType(VariableDeclaration destination, VariableDeclaration source)
        {
            if (AreEqual(destination.Type, source.Type))
            {
                return CreateMergeDescription(MergeAction.None, destination.Type, source.Type);
            }

            return CreateMergeDescription(MergeAction.Change, destination.Type, source.Type, x => ExecuteSpliteRequiredAction(destination, source, (d, s) => ((IDataTypedItemInternal)d).SetType(s.Type)));
        }

        /// <summary>
        /// For each destination identifier, TryFindMatch looks for a source variable declaration by
        /// name. A matched source declaration with several identifiers loses the matched one and is
        /// recorded, where the first destination declaration wins. One with a single identifier is
        /// removed from rightDeclarations and unrecorded. Each match yields a composite of the
        /// detailed comparison, and unmatched identifiers become deletions.
        /// </summary>
        private IEnumerable<IMergeElementDescription> CompareVariableDeclarations(VariableDeclaration leftDeclaration, IList<Declaration> rightDeclarations)
        {
            var rightVariableDeclarations = rightDeclarations.OfType<VariableDeclaration>().ToArray();

            var deletedIds = new List<Id>();
            foreach (var leftId in leftDeclaration.GetIds())
            {
                VariableDeclaration matchedVariableDeclaration;
                IKrlIdentifier matchedId;
                if (TryFindMatch(rightVariableDeclarations, leftId.Name, out matchedId, out matchedVariableDeclaration))
                {
                    if (matchedVariableDeclaration.IdentifierCount > 1)
                    {
                        matchedVariableDeclaration.Remove(matchedId);
                        if (!modifiedVariableDeclarations.ContainsKey(matchedVariableDeclaration))
                        {
                            modifiedVariableDeclarations.Add(matchedVariableDeclaration, leftDeclaration);
                        }
                    }
                    else
                    {
                        rightDeclarations.Remove(matchedVariableDeclaration);
                        modifiedVariableDeclarations.Remove(matchedVariableDeclaration);
                    }
                    // ToList runs the inner iterator at once, so the action can be chosen from the
                    // complete child list.
                    var innerElements = CompareVariableDeclarations(leftDeclaration, matchedVariableDeclaration, CompareNames(leftId.As<Id>(), matchedId.As<Id>())).ToList();
                    if (innerElements.Any(d => d.Action != MergeAction.None))
                    {
                        yield return CreateMergeDescription(MergeAction.Change, leftDeclaration, matchedVariableDeclaration, ExecuteChildren, innerElements);
                    }
                    else
                    {
                        // A None description still keeps its children, but its delegate is empty,
                        // so they never run.
                        yield return CreateMergeDescription(MergeAction.None, leftDeclaration, matchedVariableDeclaration, x => { }, innerElements);
                    }
                }
                else
                {
                    deletedIds.Add(leftId.As<Id>());
                }
            }

            // When no identifier matched, a single Delete removes the whole declaration. Example:
            // in DECL INT A, B with neither in the source, one Delete results; with only B
            // missing, one Delete for B results.
            if (deletedIds.Count == leftDeclaration.Count)
            {
                yield return CreateMergeDescription(MergeAction.Delete, leftDeclaration, null, x => leftDeclaration.Remove());
            }
            else
            {
                foreach (var deletedId in deletedIds)
                {
                    yield return CreateMergeDescription(MergeAction.Delete, deletedId, null, x =>
                    {
                        // Count is read when the delegate runs, after other descriptions may have
                        // removed or split off identifiers. The last remaining identifier takes
                        // the whole declaration with it.
                        if (leftDeclaration.Count == 1)
                        {
                            leftDeclaration.Remove();
                        }
                        else
                        {
                            leftDeclaration.Remove(deletedId);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Yields, in order, the GLOBAL difference, the CONST difference, the type, the name, the
        /// initial value and the indices. GLOBAL and CONST entries appear only when at least one
        /// side has the modifier. When executed in this order, modifier and type changes split the
        /// declaration before later steps touch it.
        /// </summary>
        private IEnumerable<IMergeElementDescription> CompareVariableDeclarations(VariableDeclaration destination, VariableDeclaration source, MergeDescription nameDifference)
        {
            var globalStatementDifference = CompareGlobalStatements(destination, source);
            if (globalStatementDifference != null)
            {
                yield return globalStatementDifference;
            }

            var constStatementDifference = CompateConstStatements(destination, source);
            if (constStatementDifference != null)
            {
                yield return constStatementDifference;
            }

            yield return CompareType(destination, source);
            yield return nameDifference;

            // Initial value: only the destination has one, so it is deleted; only the source has
            // one, so the source constant object is assigned; both have one, so the values are
            // compared through Compare.
            if (destination.Constant != null)
            {
                if (source.Constant == null)
                {
                    yield return CreateMergeDescription(MergeAction.Delete, destination.Constant, null, x => destination.Constant = null);
                }
                else
                {
                    foreach (var constantDifference in Compare(destination.Constant, source.Constant))
                    {
                        yield return constantDifference;
                    }
                }
            }
            else if (source.Constant != null)
            {
                yield return CreateMergeDescription(MergeAction.Add, null, source.Constant, x => destination.Constant = source.Constant);
            }

            // When both sides are indexed, indices are compared by position. Surplus destination
            // indices are deleted and surplus source indices are appended.
            if (destination.Id.HasIndexer())
            {
                if (!source.Id.HasIndexer())
                {
                    // A destination that is indexed while the source is not gets one Delete that
                    // clears all indices, anchored on the first index constant.
                    yield return CreateMergeDescription(MergeAction.Delete, destination.Id.As<Id>().IndexerConstants.First(), source.Id, x => destination.Id.Indices.Clear());
                }
                else
                {
                    var sourceCount = source.Id.Indices.Count;
                    // Differing values are replaced position by position over the length both
                    // sides share.
                    for (int i = 0; i < destination.Id.Indices.Count && i < sourceCount; i++)
                    {
                        var destinationIndex = destination.Id.As<Id>().IndexerConstants.ElementAt(i);
                        var rightIndex = source.Id.As<Id>().IndexerConstants.ElementAt(i);
                        if (destinationIndex.Value != rightIndex.Value)
                        {
                            var index = i;
                            yield return CreateMergeDescription(MergeAction.Change, destinationIndex, rightIndex, x => destination.Id.Indices[index] = rightIndex.Value);
                        }
                    }

                    // Surplus deletions run from the highest index down, so each RemoveAt index
                    // stays valid when the deletions execute in this order. Example: destination
                    // 1,2,3 and source 5 give a Change at index 0, then deletes at index 2 and
                    // then index 1.
                    for (int i = destination.Id.Indices.Count - 1; i >= sourceCount; i--)
                    {
                        var index = i;
                        yield return CreateMergeDescription(MergeAction.Delete, destination.Id.As<Id>().IndexerConstants.ElementAt(i), null, x => destination.Id.Indices.RemoveAt(index));
                    }

                    // Skip counts the destination indices when this loop is enumerated, so only
                    // source indices past that count are appended.
                    foreach (var rightIndex in source.Id.As<Id>().IndexerConstants.Skip(destination.Id.Indices.Count))
                    {
                        yield return CreateMergeDescription(MergeAction.Add, null, rightIndex, x => destination.Id.Indices.Add(rightIndex.Value));
                    }
                }
            }
            else if (source.Id.HasIndexer())
            {
                // A destination that is not indexed while the source is gets one Add that copies
                // all source indices in order.
                yield return CreateMergeDescription(MergeAction.Add, destination.Id, source.Id.As<Id>().IndexerConstants.First(), x =>
                {
                    foreach (var index in source.Id.Indices)
                    {
                        destination.Id.Indices.Add(index);
                    }
                });
            }
        }

        /// <summary>
        /// Returns null when neither side is CONST, so no entry is produced. Add and Delete both
        /// run ChangeConst through ExecuteSpliteRequiredAction, and both sides being CONST gives
        /// None.
        /// </summary>
        private IMergeElementDescription CompateConstStatements(VariableDeclaration destination, VariableDeclaration source)
        {
            if (destination.Const != source.Const)
            {
                if (destination.Const == false)
                {
                    return CreateMergeDescription(MergeAction.Add, null, source.ConstantModifier, x => ExecuteSpliteRequiredAction(destination, source, ChangeConst));
                }
                
                return CreateMergeDescription(MergeAction.Delete, destination.ConstantModifier, null, x => ExecuteSpliteRequiredAction(destination, source, ChangeConst));
            }

            if (destination.Const == false)
            {
                return null;
            }

            return CreateMergeDescription(MergeAction.None, destination.ConstantModifier, source.ConstantModifier, x => { });
        }
        
        /// <summary>
        /// Same pattern as CompateConstStatements, applied to GLOBAL and run through ChangeGlobal.
        /// </summary>
        private IMergeElementDescription CompareGlobalStatements(VariableDeclaration destination, VariableDeclaration source)
        {
            if (destination.Global != source.Global)
            {
                if (destination.Global == false)
                {
                    return CreateMergeDescription(MergeAction.Add, null, source.GlobalModifier, x => ExecuteSpliteRequiredAction(destination, source, ChangeGlobal));
                }

                return CreateMergeDescription(MergeAction.Delete, destination.GlobalModifier, null, x => ExecuteSpliteRequiredAction(destination, source, ChangeGlobal));
            }

            if (destination.Global == false)
            {
                return null;
            }

            return CreateMergeDescription(MergeAction.None, destination.GlobalModifier, source.GlobalModifier, x => { });
        }

        /// <summary>
        /// Every description gets both documents of the current call. innerElements defaults to
        /// null for leaf descriptions.
        /// </summary>
        private MergeDescription CreateMergeDescription(MergeAction mergeAction, IKrlNode leftNode, IKrlNode rightNode, Action<IMergeElementDescription> execute, IList<IMergeElementDescription> innerElements = null)
        {
            return new MergeDescription(mergeAction, leftNode, rightNode, execute)
            {
                DestinationDocument = destinationDocument,
                SourceDocument = sourceDocument,
                ChildElements = innerElements
            };
        }

        /// <summary>
        /// Builds a description whose Execute does nothing.
        /// </summary>
        private MergeDescription CreateMergeDescription(MergeAction mergeAction, IKrlNode leftNode, IKrlNode rightNode)
        {
            return CreateMergeDescription(mergeAction, leftNode, rightNode, x => { });
        }

        /// <summary>
        /// Returns the syntax errors gathered from both parses of the current call.
        /// </summary>
        private ICollection<SyntaxError> GetErrors()
        {
            return errorStrategy.SyntaxErrors;
        }

        /// <summary>
        /// Needs errorStrategy from the string-based Merge. Any parse error returns a run with
        /// errors and no differences. Otherwise both declaration lists are normalized, compared,
        /// and the differences are wrapped in a run with both documents.
        /// </summary>
        private IMergeRun Merge(IDatFile destination, IDatFile source)
        {
            if (errorStrategy.HasErrors)
            {
                return new MergeRun(destination, source, null) { Errors = GetErrors() };
            }

            var destinationDatFileRoot = destination.DeclarationList;
            var sourceDatFileRoot = source.DeclarationList;

            // Only the source side is split, so every source variable identifier stands in its own
            // declaration, both in the source model and in the list that is compared.
            var destinationDeclarations = ProcessDeclarations(destinationDatFileRoot, false);
            var sourceDeclarations = ProcessDeclarations(sourceDatFileRoot, true);

            var differences = CompareDeclarations(destinationDeclarations, sourceDeclarations);
            return new MergeRun(destination, source, differences) { DestinationDocument = destinationDocument, SourceDocument = sourceDocument };
        }

        /// <summary>
        /// The handler is copied to a local so it cannot become null between the check and the
        /// call.
        /// </summary>
        private void OnMergeError(object sender, MergeErrorEventArgs e)
        {
            var handler = MergeError;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Returns the declarations of a list without empty lines. With splitDeclarations, each
        /// multi-identifier variable declaration is replaced in the list itself by one clone per
        /// identifier, at the original position and in the original order. Example: DECL INT A, B
        /// at index 3 is removed, A is inserted at 3 and B at 4, and both go into the result.
        /// </summary>
        private IList<Declaration> ProcessDeclarations(IDeclarationList declarationList, bool splitDeclarations)
        {
            var result = new List<Declaration>(declarationList.Count);
            // A ToArray snapshot is iterated because the list is modified inside the loop.
            foreach (var declaration in declarationList.ToArray())
            {
                if (declaration is DeclarationEmptyLine)
                {
                    continue;
                }

                if (splitDeclarations)
                {
                    var variableDeclaration = declaration as VariableDeclaration;
                    if (variableDeclaration != null && variableDeclaration.Count > 1)
                    {
                        var insertPosition = declarationList.IndexOf(variableDeclaration);
                        declarationList.Remove(variableDeclaration);
                        // Each clone is filtered down to one identifier, compared ignoring case,
                        // then inserted. insertPosition advances so the clones keep their order.
                        foreach (var id in variableDeclaration.GetIds())
                        {
                            var newDeclaration = (VariableDeclaration)variableDeclaration.Clone();
                            newDeclaration.Parent = variableDeclaration;
                            foreach (var identifier in newDeclaration.GetIds().ToArray())
                            {
                                if (!string.Equals(identifier.Name, id.Name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    newDeclaration.Remove(identifier);
                                }
                            }
                            
                            declarationList.Insert(insertPosition, newDeclaration);
                            result.Add(newDeclaration);
                            insertPosition++;
                        }
                        continue;
                    }
                }
                
                // Every remaining entry is cast to Declaration; an entry of another type throws
                // InvalidCastException.
                result.Add((Declaration)declaration);
            }
            return result;
        }
    }
}
