/*
 * Declares drag-and-drop operations on Windows Forms data objects: checking and creating objects,
 * optionally under a parent domain object, and checking and moving them to a parent.
 */
using System.Windows.Forms;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.CatalogEditor
{
    public interface IDragNDropHelper
    {
        void CreateObject(IDataObject obj);
        void CreateObject(IDataObject obj, IDomainObject parentNode);
        bool CanDrop(IDataObject obj, IDomainObject parentNode);
        bool CanDrop(IDataObject obj);
        bool CanMove(IDataObject dataObject, IDomainObject parentNode);
        void Move(IDataObject dataObject, IDomainObject parentNode);
    }
}
