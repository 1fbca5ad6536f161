/*
 * One proposed KRL modification with change notification. It holds the original and modified text,
 * the original start line, collected warnings and errors, and a settable active flag beside a
 * read-only enabled flag.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  public interface IModificationItem : INotifyPropertyChanged
  {
    #region Properties

    string ModifiedKrl { get; }

    string OriginalKrl { get; }

    ICollection<string> Warnings { get; }

    ICollection<string> Errors { get; }

    int OriginalStartLine { get; }

    bool IsActive { get; set; }

    bool IsEnabled { get; }

    #endregion
  }
}
