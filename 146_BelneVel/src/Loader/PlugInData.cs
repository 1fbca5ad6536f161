/*
 * Pairs a plug-in name with its IPlugIn instance; the name is fixed, while the instance can be
 * replaced.
 */
using BelneVel.PlugIn;

namespace BelneVel.Loader
{
	public class PlugInData
	{
        private string name;
        private IPlugIn plugInReference;

        public PlugInData(string name, IPlugIn plugInReference)
        {
            this.name = name;
            this.plugInReference = plugInReference;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public IPlugIn PlugIn
        {
            get
            {
                return plugInReference;
            }
            set
            {
                plugInReference = value;
            }
        }

        public IPlugInDisplay PlugInDisplay
        {
            get
            {
                // The as cast yields null when the current plug-in does not implement
                // IPlugInDisplay or is null.
                return plugInReference as IPlugInDisplay;
            }
        }
	}
}
