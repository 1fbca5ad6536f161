/*
 * Stores up to nine area items of one type in a three-by-three grid, addressed either by a
 * LayoutPosition flag combination or by named properties for data binding. PositionToIndex turns a
 * position into a row-major array index. Every set and clear path goes through that index, so the
 * matching property name is raised for bound views. Separate instances per item type let text,
 * image and LED items occupy the same cell independently.
 */
using System;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.UserkeyBar.Implementation
{
    /// <summary>
    /// This class tries to simulate a layer for a layouted area.
    /// </summary>
    /// <typeparam name="T">The type of the layout item. Has to be derived from AreaItem.</typeparam>
    public class LayoutedAreaLayer<T> : PropertyChangedNotifier, ILayoutedAreaLayer
        where T : AreaItem
    {
        /// <summary>
        /// Row-major layout: index = 3 × row + column, with rows ordered top, center, bottom and
        /// columns left, center, right. Null marks an empty cell.
        /// </summary>
        T[] items = new T[9];
        /// <summary>
        /// Must stay in the same order as items, because a cell's index selects the property name
        /// raised when that cell changes.
        /// </summary>
        static readonly string[] itemPropertyNames = new[]{ "ItemLeftTop", "ItemCenterTop", "ItemRightTop",
                                "ItemLeftCenter", "ItemCenter", "ItemRightCenter",
                                "ItemLeftBottom", "ItemCenterBottom", "ItemRightBottom"};

        public LayoutedAreaLayer()
        {
            for (int i = 0; i < items.Length; ++i)
            {
                items[i] = null;
            }
        }

        #region Wappers for items

        /// <summary>
        /// Named wrappers give bindings one property per cell. Each setter goes through
        /// InternalSetItem, so the change is announced under the same name.
        /// </summary>
        public T ItemLeftTop
        {
            get { return items[0]; }
            set { InternalSetItem(0, value); }
        }
        public T ItemCenterTop
        {
            get { return items[1]; }
            set { InternalSetItem(1, value); }
        }
        public T ItemRightTop
        {
            get { return items[2]; }
            set { InternalSetItem(2, value); }
        }
        public T ItemLeftCenter
        {
            get { return items[3]; }
            set { InternalSetItem(3, value); }
        }
        public T ItemCenter
        {
            get { return items[4]; }
            set { InternalSetItem(4, value); }
        }
        public T ItemRightCenter
        {
            get { return items[5]; }
            set { InternalSetItem(5, value); }
        }
        public T ItemLeftBottom
        {
            get { return items[6]; }
            set { InternalSetItem(6, value); }
        }
        public T ItemCenterBottom
        {
            get { return items[7]; }
            set { InternalSetItem(7, value); }
        }
        public T ItemRightBottom
        {
            get { return items[8]; }
            set { InternalSetItem(8, value); }
        }

        #endregion

        /// <summary>
        /// Gets the item at given position.
        /// </summary>
        /// <param name="position">The position of the item</param>
        /// <returns>The item or null</returns>
        public T this[LayoutPosition position]
        {
            // Throws ArgumentException for a position without a valid vertical and horizontal
            // part; an empty cell yields null.
            get { return items[PositionToIndex(position)]; }
        }

        /// <summary>
        /// Masks out the vertical bits to pick the row offset (0, 3 or 6), then the horizontal bits
        /// to pick the column (0, 1 or 2). For example, Bottom combined with Right gives 6 + 2 = 8,
        /// the ItemRightBottom cell.
        /// </summary>
        internal int PositionToIndex(LayoutPosition position)
        {
            int index = 0;
            // A position with more than one vertical flag, or none, matches no case and throws.
            LayoutPosition temp = position & LayoutPosition.VerticalMask;
            switch (temp)
            {
                case LayoutPosition.Top:
                    break;
                case LayoutPosition.HCenter:
                    index += 3;
                    break;
                case LayoutPosition.Bottom:
                    index += 6;
                    break;
                default:
                    throw new ArgumentException(string.Format("Invalid vertical position in \"{0}\"!",position));
            }
            temp = position & LayoutPosition.HorizontalMask;
            switch (temp)
            {
                case LayoutPosition.Left:
                    break;
                case LayoutPosition.HCenter:
                    ++index;
                    break;
                case LayoutPosition.Right:
                    index +=2;
                    break;
                default:
                    throw new ArgumentException(string.Format("Invalid horizontal position in \"{0}\"!", position));
            }

            return index;
        }

        /// <summary>
        /// Sets an item.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="item"></param>
        internal void InternalSetItem(LayoutPosition position, T item)
        {
            InternalSetItem(PositionToIndex(position), item);
        }

        /// <summary>
        /// Sets an item.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        internal void InternalSetItem(int index, T item)
        {
            // Always stores and notifies, even when the same item is assigned again. An index
            // outside 0 to 8 throws from the array access.
            items[index] = item;
            FirePropertyChanged(itemPropertyNames[index]);
        }


        /// <summary>
        /// Clears an item.
        /// </summary>
        /// <param name="position">Position to clear.</param>
        public void Clear(LayoutPosition position)
        {
            // Notifies only when the cell was occupied, so clearing an empty cell raises nothing.
            int index = PositionToIndex(position);
            if (items[index] != null)
            {
                items[index] = null;
                FirePropertyChanged(itemPropertyNames[index]);
            }
        }

        /// <summary>
        /// Clears all items.
        /// </summary>
        public void ClearAll()
        {
            // Raises one notification per occupied cell, so bound views refresh only the cells
            // that changed.
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != null)
                {
                    items[i] = null;
                    FirePropertyChanged(itemPropertyNames[i]);
                }
            }
        }

        /// <summary>
        /// Checks if a certain position is occupied by an item.
        /// </summary>
        /// <param name="position">Position to be checked</param>
        /// <returns>True, if sepcified position is occupied.</returns>
        public bool IsOccupied(LayoutPosition position)
        {
            int index = PositionToIndex(position);
            return items[index] != null;
        }

        /// <summary>
        /// True, if no field is occupied.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Stops at the first occupied cell; the layer counts as empty only when all nine
                // cells are null.
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i] != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

    }


}
