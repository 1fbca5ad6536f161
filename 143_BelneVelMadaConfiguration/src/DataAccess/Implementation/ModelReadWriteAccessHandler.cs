/*
 * Turns one item's new value into a single property write against the root object, and leaves
 * prepared actions untouched.
 */
using BelneVel.Atoms;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
  public class ModelReadWriteAccessHandler : IReadWriteAccessHandler
  {

    #region IReadWriteAccessHandler
    public IEnumerable<DataAccessAction> GetWriteActions(INamedDomainObject rootObject, ReadWriteAccessItem item,  object newValue)
    {
      // ModelPath must be an absolute URI string, or the Uri constructor throws.
      return new PropertyWriteAction[] { 
        new PropertyWriteAction(rootObject, new System.Uri(item.ModelPath), newValue) 
      };
    }

    public void PrepareActions(IEnumerable<DataAccessAction> writeActions)
    {

    }
    #endregion


  }
}
