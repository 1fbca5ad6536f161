using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.kLibModules.CollisionFreePathStatement
{
    public partial class CollisionFreePathStatement
    {
        /// <summary>
        /// The statement's properties as a list; removing a property from the list deletes it from the statement.
        /// </summary>
        IList<IProperty> ICollisionFreePathStatement.Properties => new StatementPropertyList(this);

        /// <summary>A snapshot of a container's properties whose removals are passed on to the container.</summary>
        private sealed class StatementPropertyList : Collection<IProperty>
        {
            private readonly IPropertyContainer container;

            public StatementPropertyList(IPropertyContainer container)
                : base(container.Properties.ToList())
            {
                this.container = container;
            }

            protected override void RemoveItem(int index)
            {
                var property = this[index];
                base.RemoveItem(index);
                this.container.DeleteProperty(property);
            }

            protected override void ClearItems()
            {
                foreach (var property in this.ToList())
                {
                    this.container.DeleteProperty(property);
                }

                base.ClearItems();
            }
        }
    }
}
