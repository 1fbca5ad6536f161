/*
 * Chooses a read/write access handler by data access scheme: only the wov scheme, compared
 * case-insensitively, yields a model handler, and any other scheme throws.
 */
using System;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
  public class ModelReadWriteAccessHandlerFactory : IReadWriteAccessHandlerFactory
  {
    private readonly IMadaServicesFactory madaServicesFactory;
    private readonly IAtomsServices atomsServices;

    public ModelReadWriteAccessHandlerFactory(IMadaServicesFactory madaServicesFactory, IAtomsServices atomsServices)
    {
      this.madaServicesFactory = madaServicesFactory;
      this.atomsServices = atomsServices;
    }


    public IReadWriteAccessHandler CreateReadWriteAccessHandler(string dataAccessScheme)
    {
      // For example, "WOV" or "Wov" match, while null or "file" fall through to the throw branch.
      if ("wov".Equals(dataAccessScheme, StringComparison.InvariantCultureIgnoreCase))
      {
        return new ModelReadWriteAccessHandler();
      }
      else
      {
        // The message quotes the rejected scheme so that a misconfigured entry can be traced.
        throw new InvalidOperationException(string.Format("Cannot create ReadWriteAccessHandler. Unknown data access scheme: \"{0}\"!", dataAccessScheme));
      }
    }
  }
}
