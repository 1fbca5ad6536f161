/*
 * Wraps a list of edit errors in a read-only view and reports that editing is allowed exactly when
 * that list is empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;

namespace BelneVel.AtomsServices.KrlSignalManager
{
    /// <summary>
    /// The answer to ICanEdit.
    /// </summary>
    internal class CanEditAnswer : ICanEditAnswer {
        public CanEditAnswer(IList<string> errors)
        {
            // The wrapper is a view over the passed list, so later changes to that list show
            // through.
            Errors = new ReadOnlyCollection<string>(errors);
        }

        public bool CanEdit
        {
            get {
                return Errors.Count < 1;
            }
        }

        public ReadOnlyCollection<string> Errors { get; private set; }
    }
}
