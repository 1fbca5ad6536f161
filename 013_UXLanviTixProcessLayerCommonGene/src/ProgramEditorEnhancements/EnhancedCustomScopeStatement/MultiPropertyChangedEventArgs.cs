using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement
{
    /// <summary>
    /// Event data for a batch of property changes, so that one event can carry changes to several
    /// properties, possibly on several containers.
    /// </summary>
    public class MultiPropertyChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        ///     Gets the <see cref="IPropertyContainer">objects</see> containing the properties that changed.
        /// </summary>
        public ReadOnlyCollection<IPropertyContainer> PropertyContainers
        {
            get
            {
                // A HashSet drops repeats, so a container with several changed properties appears
                // only once. The order of the result is not guaranteed to follow the order of the
                // pairs.
                var changedPropertyContainers = new HashSet<IPropertyContainer>();
                foreach (var tuple in PropertyContainersAndNames)
                    changedPropertyContainers.Add(tuple.Item1);
                return new ReadOnlyCollection<IPropertyContainer>(changedPropertyContainers.ToList());
            }
        }

        /// <summary>
        ///     Gets the <see cref="IPropertyContainer">objects</see> containing the properties that changed,
        ///     along with the names of these properties.
        /// </summary>
        public IReadOnlyCollection<Tuple<IPropertyContainer, string>> PropertyContainersAndNames { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MultiPropertyChangedEventArgs" /> class.
        /// </summary>
        /// <param name="propertyContainersAndNames">The property containers and the names of the changed properties.</param>
        public MultiPropertyChangedEventArgs(
            IEnumerable<Tuple<IPropertyContainer, string>> propertyContainersAndNames)
        {
            // The input is copied into a list here, so a lazy sequence is read only once and later
            // changes to the caller's collection do not show in the event.
            PropertyContainersAndNames = new ReadOnlyCollection<Tuple<IPropertyContainer, string>>(
                propertyContainersAndNames.ToList());
        }

        #endregion
    }
}
