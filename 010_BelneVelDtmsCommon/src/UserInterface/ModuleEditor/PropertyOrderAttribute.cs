/*
 * Gives a property an integer sort key that PropertySorter reads to order it; only the constructor
 * sets the key.
 */
using System;

namespace BelneVel.Dtms.Common.UserInterface.ModuleEditor
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        // Data members
        private int _order;
        // Constructors

        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get
            {
                return _order;
            }
        }
    }
}
