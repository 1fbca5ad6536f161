/*
 * Holds the warning and error messages of a validation, and it is valid only when both lists are
 * empty, so a single warning makes it invalid just as an error does. The constructor copies the
 * given sequences into new lists and turns null into an empty list. The add methods format the
 * message with the given arguments before storing it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Common.OptionPackage
{
    [PublicAPI]
    public class OptionPackageValidationResult
    {
        [PublicAPI]
        public OptionPackageValidationResult(IEnumerable<string> warningMessages, IEnumerable<string> errorMessages)
        {
            // ToList copies the input, so later changes to the caller's sequence do not reach this
            // result.
            this.WarningMessages = warningMessages == null ? new List<string>() : warningMessages.ToList();
            this.ErrorMessages = errorMessages == null ? new List<string>() : errorMessages.ToList();
        }

        public OptionPackageValidationResult()
        {
            this.WarningMessages = new List<string>();
            this.ErrorMessages = new List<string>();
        }

        public bool IsValid
        {
            [SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalse")]
            get { return !this.WarningMessages.Any() && !this.ErrorMessages.Any(); }
        }

        [PublicAPI, NotNull]
        public List<string> WarningMessages { get; private set; }

        [PublicAPI, NotNull]
        public List<string> ErrorMessages { get; private set; }

        [PublicAPI]
        public void AddWarningMessage(string warningMessage, params object[] args)
        {
            this.WarningMessages.Add(warningMessage.FormatInvariant(args));
        }

        [PublicAPI]
        public void AddErrorMessage(string errorMessage, params object[] args)
        {
            this.ErrorMessages.Add(errorMessage.FormatInvariant(args));
        }
    }
}
