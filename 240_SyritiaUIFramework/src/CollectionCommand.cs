using System.Collections;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// A command whose menu item holds a list of sub-commands (<see cref="CommandInfo"/> items).
    /// </summary>
    public abstract class CollectionCommand : Command
    {
        public virtual IList SubCommandInfos
        {
            get
            {
                return new ArrayList();
            }
        }
    }
}
