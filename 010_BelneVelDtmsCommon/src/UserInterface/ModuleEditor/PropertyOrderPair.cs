using System;

namespace BelneVel.Dtms.Common.UserInterface.ModuleEditor
{
    /// <summary>
    /// A property name with its sort order; sorts by order, then by name.
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        private readonly int order;

        public PropertyOrderPair(string name, int order)
        {
            this.order = order;
            this.Name = name;
        }

        public string Name { get; private set; }

        public int CompareTo(object obj)
        {
            var other = (PropertyOrderPair)obj;
            if (this.order == other.order)
            {
                return string.Compare(this.Name, other.Name, StringComparison.Ordinal);
            }

            return this.order < other.order ? -1 : 1;
        }
    }
}
