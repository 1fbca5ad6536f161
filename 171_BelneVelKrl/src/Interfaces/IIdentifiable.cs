using System.Collections.Generic;

namespace BelneVel.Krl.Interfaces
{
    /// <summary>
    /// Interface to show, that the implementing type can contain ID's (e.g. PartProgram, Statement,... )
    /// </summary>
    public interface IIdentifiable
    {
        /// <summary>
        /// Id is a get-only property; further ids are added through AddId.
        /// </summary>
        Id Id { get; }
        void AddId(Id id);
        Id GetFirstId();
        IList<Id> GetIds(); 
    }
}
