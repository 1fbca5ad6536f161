// Stand-in for the 3D host electronic catalogue data model (the host program and its catalogue database are not available here): only the members this code calls.
using System.Data.Entity;
using TelveVo.eCatalogue.DataModel.Data.Entities;

namespace TelveVo.eCatalogue.DataModel.Data
{
    /// <summary>The catalogue database of the host.</summary>
    public partial interface IECatDataContext
    {
        DbSet<Collection> Collections { get; }

        DbSet<Source> Sources { get; }

        int SaveChanges();

        DbSet<Item> Items { get; }

        int SaveChanges(bool acceptAllChangesOnSuccess, bool ignoreValidation);
    }
}
