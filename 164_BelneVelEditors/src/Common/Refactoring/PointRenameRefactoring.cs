/*
 * Renames an E6POS variable together with the places that show its name. The declaration comes
 * from an explicit parameter or from the element under the cursor, and a modal dialog then asks
 * for the new name and a silent flag. From these a change list is built: a text replacement at the
 * declaration and at each reference. For references inside a fold it also rewrites the fold header
 * and the first following "Params " comment line. The list goes to the refactoring manager in one
 * call, and exceptions are turned into error messages.
 */
namespace BelneVel.Editors.Common.Refactoring
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Contracts;
    using JetBrains.Annotations;
    using Krl;
    using Krl.Refactoring;
    using Krl2.Contracts;
    using Krl2.ObjectModel;
    using Properties;

    public class PointRenameRefactoring : IPointRenameRefactoring
    {
        #region Constants

        private readonly IRefactoringManager refactoringManager;

        #endregion

        #region Fields

        /// <summary>
        /// This field is static, so the silent choice from the last accepted dialog is preset in
        /// the next dialog for every instance in the process.
        /// </summary>
        private static bool lastUserDecision;

        #endregion

        #region Constructors

        public PointRenameRefactoring(IRefactoringManager refactoringManager)
        {
            this.refactoringManager = refactoringManager;
        }

        #endregion

        #region Methods

        public bool CanExecute(IKrlContext context)
        {
            return CanExecute(context, new RefactoringParameters());
        }

        public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
        {
            var pointVariableDeclaration = GetPointDeclaration(context, parameters);

            if (pointVariableDeclaration == null || pointVariableDeclaration.Type == null)
            {
                return false;
            }

            // Only declarations whose type name is E6POS, compared without regard to case,
            // qualify; a declaration without a type is refused.
            return string.Equals(pointVariableDeclaration.Type.GetName(), "E6POS",
                    StringComparison.InvariantCultureIgnoreCase);
        }
        
        public void Execute(IKrlContext context, IRefactoringParameters parameters)
        {
            var pointVariableDeclaration = this.GetPointDeclaration(context, parameters);

            // With nothing to rename, no dialog or error appears and the call simply returns.
            if (pointVariableDeclaration == null)
            {
                return;
            }

            try
            {
                var refactoringInfo = this.GetRefactoringInformationFromUser(pointVariableDeclaration);

                // A null result means the dialog was cancelled, so no changes are made.
                if (refactoringInfo == null)
                {
                    return;
                }

                var changes = ComputeRequiredChanges(pointVariableDeclaration, refactoringInfo.Name);

                this.refactoringManager.MakeChanges(changes, refactoringInfo.Silent, true);
            }
            catch (RefactoringException exception)
            {
                this.refactoringManager.ShowError(exception.Message);
            }
            catch (Exception exception)
            {
                this.refactoringManager.ShowError(string.Format("Refactoring failed: {0}", exception.Message));
            }
        }

        public void Execute()
        {
            this.Execute(this.refactoringManager.CurrentContext<IKrlContext>());
        }

        public void Execute(IRefactoringParameters parameters)
        {
            this.Execute(this.refactoringManager.CurrentContext<IKrlContext>(), parameters);
        }

        public void Execute(IKrlContext context)
        {
            this.Execute(context, new RefactoringParameters());
        }

        private ChangeBase ComputeFoldChange(IKrlIdentifierReference reference, string newName)
        {      
            var fold = reference.ParentFold;

            return fold == null ? null : new PointNameChange(reference, newName);
        }

        private IEnumerable<IKrlIdentifierReference> ComputeReferences(IVariableDeclaration variableDeclaration)
        {
            return variableDeclaration.GetReferences();
        }

        private IList<ChangeBase> ComputeRequiredChanges(IVariableDeclaration pointVariable, string newName)
        {
            IList<ChangeBase> changes = new List<ChangeBase>();

            // Exactly the old name's characters are replaced, starting at the identifier's column,
            // so a longer or shorter new name shifts the rest of the line.
            var declarationChange = new ReplaceChange(pointVariable.GetPath(), pointVariable.Identifier.Line,
                    pointVariable.Identifier.Column, pointVariable.Identifier.Name.Length, newName);
            
            changes.Add(declarationChange);

            // Fold headers and parameter lines get the name without a leading X: renaming to XP5
            // gives the label P5, while P5 stays P5.
            var newLabel = newName.StartsWith("X", StringComparison.InvariantCultureIgnoreCase)
                ? newName.Remove(0, 1)
                : newName;

            foreach (var reference in this.ComputeReferences(pointVariable))
            {
                var referenceChange = new ReplaceChange(reference.GetPath(), reference.Line,
                    reference.Identifier.Column, reference.Identifier.Name.Length, newName);
                changes.Add(referenceChange);

                // Only references inside a fold have a header line, and possibly a parameter line,
                // to update.
                if (reference.ParentFold != null)
                {
                    var foldChange = this.ComputeFoldChange(reference, newLabel);
                    if (foldChange != null)
                    {
                        changes.Add(foldChange);
                    }

                    var parameterChange = AddParameterChange(reference, newLabel);
                    if (parameterChange != null)
                    {
                        changes.Add(parameterChange);
                    }
                }
            }

            return changes;
        }

        private static ChangeBase AddParameterChange(IKrlIdentifierReference reference, string newName)
        {
            // Walks the statements after the fold start in order and returns a change for the
            // first empty line whose comment begins with "Params " (case-insensitive). Reaching an
            // end-fold or the end of the list yields null, so parameter lines outside the fold are
            // never touched.
            for (var statement = reference.ParentFold.Next; statement != null; statement = statement.Next)
            {
                if (statement as IKrlEmptyLine is IKrlEmptyLine emptyLine && emptyLine.Comment != null && emptyLine.Comment.StartsWith("Params ", StringComparison.InvariantCultureIgnoreCase))
                {
                    return new ParameterChange(reference, emptyLine, newName);
                }
                if (statement as IKrlEndFold != null)
                {
                    return null;
                }
            }

            return null;
        }

        [CanBeNull]
        private IVariableDeclaration GetPointDeclaration(IKrlContext context, IRefactoringParameters parameters)
        {
            // Lookup order: an explicit Point parameter comes first, then a declaration under the
            // cursor, then a reference resolved to its declaration, then a bare identifier's
            // parent. Of these, only the reference path checks for E6POS here.
            var pointDeclaration = parameters.GetValue("Point", (IVariableDeclaration)null);

            if (pointDeclaration != null)
            {
                return pointDeclaration;
            }

            if (context.CurrentElement is IVariableDeclaration variableDeclaration)
            {
                return variableDeclaration;
            }

            if (!(context.CurrentElement is IKrlIdentifierReference reference))
            {
                if (context.CurrentElement is IKrlIdentifier identifier)
                {
                    return identifier.Parent as IVariableDeclaration;
                }
                return null;
            }

            pointDeclaration = reference.GetDeclaration() as IVariableDeclaration;

            if (pointDeclaration == null || pointDeclaration.Type == null)
            {
                return null;
            }

            if (!string.Equals(pointDeclaration.Type.GetName(), "E6POS", StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            return pointDeclaration;
        }

        [CanBeNull]
        private RenameInfo GetRefactoringInformationFromUser(IVariableDeclaration pointVariable)
        {
            var dialog = new RenameDialog(Resources.RenamePointVariable, pointVariable.Identifier.Name)
            {
                Silent = lastUserDecision,
                ShowInTaskbar = false,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // The rule returns an error text when the entered name fails the valid-name pattern
            // and null when it passes.
            dialog.AddValidationRule(s => !KrlRegularExpressions.ValidNameRegex.IsMatch(s) ? Resources.NoValidKrlName : null);

            // ShowDialog yields a nullable bool; only an explicit true accepts, and false or null
            // counts as cancel.
            if (refactoringManager.ShowDialog(dialog).GetValueOrDefault())
            {
                lastUserDecision = dialog.Silent;

                return new RenameInfo { Name = dialog.SelectedName, Silent = dialog.Silent };
            }

            return null;
        }

        
        #endregion
    }
}
