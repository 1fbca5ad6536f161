namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs;

    using JetBrains.Annotations;

    /// <summary>
    /// The GenerateProposedFileNameCommand.
    /// </summary>
    public class GenerateProposedFileNameCommand : ParameterlessCommandBase
    {
        #region Fields

        /// <summary>
        /// Holds a reference to the dialogViewModel <see cref="DialogViewModelBase"/>.
        /// </summary>
        private readonly DialogViewModelBase dialogViewModel;

        #endregion Fields

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="GenerateProposedFileNameCommand"/> class.
        /// </summary>
        /// <param name="dialogViewModel">
        /// The dialog to be used.
        /// </param>
        public GenerateProposedFileNameCommand([NotNull] DialogViewModelBase dialogViewModel)
        {
            if (dialogViewModel == null)
            {
                throw new ArgumentNullException("dialogViewModel");
            }

            this.dialogViewModel = dialogViewModel;
        }

        #endregion Construction and Finalization

        #region Public methods

        /// <summary>
        /// Sets if the file-name was manipulated manually.
        /// </summary>
        public override bool CanExecute()
        {
            return !this.dialogViewModel.IsManipulatedManually;
        }

        /// <summary>
        /// Sets the file-name to the designated name.
        /// </summary>
        public override void Execute()
        {
            var configurationContainer = this.dialogViewModel.ConfigurationContainer;

            // With no configuration info, the proposed name is blanked instead of being built.
            if (configurationContainer.ConfigInfo == null)
            {
                this.dialogViewModel.FileName = string.Empty;
                return;
            }

            // For example, template "T", controller type "KSS" and version "8_2" give "T_KSS_8_2".
            var proposedFileName = "{0}_{1}_{2}".FormatInvariant(
                this.dialogViewModel.TemplateNameWithoutSuffix,
                configurationContainer.Version.ControllerType,
                configurationContainer.Version.DisplayVersion);

            // A number is appended only when overwriting is off and the plain name is already
            // taken, for example giving "T_KSS_8_2_1".
            if (!this.dialogViewModel.ShouldFileBeOverridden
                && this.dialogViewModel.ExistingDisplayNames.Contains(proposedFileName))
            {
                var number = this.GetNextConsecutiveNumber(proposedFileName);
                proposedFileName = "{0}_{1}".FormatInvariant(proposedFileName, number);
            }

            this.dialogViewModel.FileName = proposedFileName;
        }

        /// <summary>
        /// Computes the next consecutive number for the given proposed file name.
        /// </summary>
        /// <param name="proposedName">The proposed name for computing.</param>
        /// <returns>The next number.</returns>
        private int GetNextConsecutiveNumber(string proposedName)
        {
            var fileNamesWithConsecutiveNumber = this.GetFileNamesWithConsecutiveNumber(proposedName);

            if (fileNamesWithConsecutiveNumber == null || !fileNamesWithConsecutiveNumber.Any())
            {
                return 1;
            }

            var numbers = new List<int>();

            foreach (var name in fileNamesWithConsecutiveNumber)
            {
                // The last underscore-separated part is taken as the number; the regex guarantees
                // it consists of digits only. int.Parse throws if it is longer than an int can
                // hold.
                var firstNameIndex = name.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();

                if (!string.IsNullOrEmpty(firstNameIndex))
                {
                                    numbers.Add(int.Parse(firstNameIndex));
                }
            }

            // Gaps are filled first: for existing numbers 1, 2 and 4, the range 1..4 minus the
            // taken numbers leaves 3, which is returned.
            var consecutiveNumbers =
               Enumerable.Range(1, numbers.Max()).Except(numbers).ToList();

            // no unused numbers, return next consecutive number by using maximum + 1
            if (!consecutiveNumbers.Any())
            {
                // With no gaps, for example 1, 2 and 3, the next number is 4.
                return numbers.Max() + 1;
            }

            // return first unused number
            return consecutiveNumbers.FirstOrDefault();
        }

        /// <summary>
        /// Gets the file names with consecutive number.
        /// </summary>
        /// <param name="proposedName">
        /// The proposed name.
        /// </param>
        /// <returns>
        /// The list of names.
        /// </returns>
        private List<string> GetFileNamesWithConsecutiveNumber(string proposedName)
        {
            // The escaped name is anchored only at the end, so names with any prefix before the
            // proposed name also match.
            var versionedFileNameWithConsecutiveNumberPattern = "({0})_{{1}}\\d+$".FormatInvariant(Regex.Escape(proposedName));

            /* Finds all names that match the pattern containing a number as described in the following example.
             The pattern for a proposed name "Arrhythmia_KSS_8_2" looks like:
             "(Arrhythmia_KSS_8_2)_{1}\d+$".
             The names which will match the pattern might look like:
             "Arrhythmia_KSS_8_2_1", "Arrhythmia_KSS_8_2_2",
             "Arrhythmia_KSS_8_2_3" or "Arrhythmia_KSS_8_2_9".
             Furthermore, the result could be empty, if there are no such names at all. */
            return dialogViewModel.ExistingDisplayNames.Where(
                    name => Regex.IsMatch(name, versionedFileNameWithConsecutiveNumberPattern)).ToList();
        }
        #endregion Private methods
    }
}
