using System.Collections;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.ViewModel.Model
{
    /// <summary>
    /// desides issue with wrong selection for the first loaded device controller
    /// </summary>
    public class CustomListCollectionView : ListCollectionView
    {
        /// <summary>
        /// ListCollectionView makes the first item current by default. Resetting it here leaves no
        /// item selected until the user picks one.
        /// </summary>
        [UseAsMockUp]
        public CustomListCollectionView(IList list)
            : base(list)
        {
            //set the CurrentItem to null
            SetCurrent(null, -1);
        }
    }
}
