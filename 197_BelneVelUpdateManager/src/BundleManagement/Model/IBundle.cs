/*
 * A bundle's content: an indexed read-only list of instructions plus observable string key-value
 * attributes.
 */
using System.Collections.Generic;
using BelneVel.UpdateManager.BundleManagement.ViewModel;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public interface IBundle
    {
        IReadOnlyList<IInstruction> Instructions { get; }

        ObservableKeyValuePairCollection<string, string> Attributes { get; }
    }
}
