/*
 * Settings section holding ECatPath, which startup checks for an existing directory.
 */
using Syritia.Components;

namespace BelneVel.CatalogEditor
{
    public class Settings : SyritiaComponentConfiguration
    {
        public string ECatPath
        {
            get;
            set;
        }
    }
}
