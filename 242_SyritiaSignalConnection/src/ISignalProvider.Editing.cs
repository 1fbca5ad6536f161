using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syritia.SignalConnection
{
  /// <content>
  /// What the I/O mapping window (012) asks of a provider besides its signals: its columns, creating, editing and
  /// deleting signals, the project's new/save/close, and whether its data changed. Every provider of the build
  /// (030's adapters, 099's soft-PLC adapter) has these members.
  /// </content>
  public partial interface ISignalProvider
  {
    /// <summary>How the connection tool treats the provider's signals.</summary>
    ProviderType ProviderType { get; }

    /// <summary>Whether the provider's data changed since the project was loaded or saved.</summary>
    bool Modified { get; }

    /// <summary>Raised when <see cref="Modified"/> changes.</summary>
    event EventHandler ModificationChanged;

    /// <summary>Whether the provider can create signals at all.</summary>
    bool CanCreateSignals { get; }

    /// <summary>Whether the provider can create signals below a tree item.</summary>
    bool CanCreateTreeItemSignals(ITreeItem treeItem);

    /// <summary>Creates signals below a tree item after the given signals; errors go to the messages.</summary>
    IList<IIOSignal> CreateSignals(ReadOnlyCollection<IIOSignal> originSignals, ITreeItem destination, StringCollection errorMessages);

    /// <summary>Whether the provider can edit the signals.</summary>
    bool CanEditSignals(ReadOnlyCollection<IIOSignal> signals);

    /// <summary>Edits the signals; gives the edited signals, errors go to the messages.</summary>
    IList<IIOSignal> EditSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages);

    /// <summary>Whether the provider can delete the signals.</summary>
    bool CanDeleteSignals(ReadOnlyCollection<IIOSignal> signals);

    /// <summary>Deletes the signals; false with the messages when it could not.</summary>
    bool DeleteSignals(ReadOnlyCollection<IIOSignal> signals, StringCollection errorMessages);

    /// <summary>The provider's own columns for the signals of a tree item.</summary>
    IEnumerable<ConnectionControlColumn> GetCustomColumns(ITreeItem item);

    /// <summary>The text of a signal in one of the provider's own columns.</summary>
    string GetCustomColumnText(string columnName, IIOSignal signal);

    /// <summary>Compares two signals by one of the provider's own columns.</summary>
    int CompareCustomColumn(string columnName, IIOSignal signal1, IIOSignal signal2);

    /// <summary>A new project was created.</summary>
    void ProjectNew();

    /// <summary>The project is saved to the URI of its project file.</summary>
    void ProjectSave(Uri uri);

    /// <summary>The project is closed.</summary>
    void ProjectClose();
  }
}
