/*
 * Enumerable component collection. Add takes a name or a vendor id with a product code, each
 * optionally with a catalog name, and Remove takes a name.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting
{
  public interface IScriptingComponentCollection : IEnumerable<IScriptingControllerComponent>
  {
    IScriptingControllerComponent Add(string name);

    IScriptingControllerComponent Add(string name, string catalogName);

    IScriptingControllerComponent Add(int vendorId, int productCode);

    IScriptingControllerComponent Add(int vendorId, int productCode, string catalogName);

    void Remove(string name);
  }
}
