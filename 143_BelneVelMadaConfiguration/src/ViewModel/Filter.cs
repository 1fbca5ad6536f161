/*
 * Holds one entry of a filter list: a display name, the named domain object it selects, and an
 * optional image.
 */
using System.Windows.Media;
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    ///     Used by the Filter Combobox to allow filtering for specific INamedDomainObjects.
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// This constructor leaves Image null.
        /// </summary>
        public Filter(string name, INamedDomainObject domainObject)
        {
            Name = name;
            Object = domainObject;
        }

        public Filter(string name, INamedDomainObject domainObject, ImageSource image)
        {
            Name = name;
            Object = domainObject;
            Image = image;
        }

        public string Name { get; private set; }

        public INamedDomainObject Object { get; private set; }

        public ImageSource Image { get; private set; }
    }
}
