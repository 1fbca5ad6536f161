/*
 * Scans a WPF ItemCollection for an ActionItem with a matching Id; other item types are ignored,
 * and an empty collection gives false.
 */
using System.Windows.Controls;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.Implementation.Utils
{
    public static class ItemCollectionExtension
    {
        public static bool ContainsActionItem(this ItemCollection itemsCollection, string id)
        {
            foreach (var item in itemsCollection)
            {
                if (item is ActionItem actionItem && actionItem.Id.Equals(id))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
