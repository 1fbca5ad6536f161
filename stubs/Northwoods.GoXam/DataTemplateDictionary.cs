// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam
{
    /// <summary>Data templates by category name.</summary>
    public class DataTemplateDictionary : ResourceDictionary
    {
        public new DataTemplate this[object key]
        {
            get { return base[key] as DataTemplate; }
            set { base[key] = value; }
        }

        public bool ContainsKey(string key)
        {
            return this.Contains(key);
        }
    }
}
