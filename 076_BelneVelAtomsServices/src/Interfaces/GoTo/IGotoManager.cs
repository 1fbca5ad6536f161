/*
 * Keeps a list of IGotoProvider instances that can be added and removed, and also has OpenDialog.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.GoTo
{
  public interface IGotoManager
  {
    IList<IGotoProvider> GotoProviders { get; }

    void AddGotoProvider(IGotoProvider gotoProvider);
    void OpenDialog();
    void RemoveGotoProvider(IGotoProvider gotoProvider);
  }
}
