/*
 * Models a drop-down list field as a collection of ListFieldItem entries plus a 1-based selected
 * position, and renders it as a List XML element. A selection can be made by position, by item
 * value or by item key. An out-of-range position sets an error flag, and the Value, ItemKey and
 * XMLString getters all check that flag. When SetItemKey gets an unknown key and AddMissingItem is
 * true, a placeholder item is appended and selected. The placeholder is tracked in forcedItem, so
 * a later call can replace or remove it.
 */
using System;
using System.Xml.Serialization;
using System.Text;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
    public class ListField : BaseIlfElement
    {
        /// <summary>
        /// Set when Position is assigned a number outside 1..Count; Value then reports a fault
        /// text, ItemKey returns empty and XMLString adds a fault item. Any valid selection clears
        /// it again.
        /// </summary>
        private bool selectItemError = false;
        /// <summary>
        /// 1-based; 0 means the list was empty or the value could not be set.
        /// </summary>
        private int pos; //identifies the selected item
        private ListFieldItem forcedItem = null;// default item not in field, added and selected
        private bool isUserList = false;

        private ListFieldItemCollection listFieldItems = new ListFieldItemCollection();
        /// <summary>
        /// Defaults to true; SetItemKey reads it to decide whether an unknown key gets a
        /// placeholder item.
        /// </summary>
        private bool adddMissingItem = true;

        public ListField() : base()
        {
        }

        /// <summary>
        /// Keeps the passed collection itself, so later changes to it show in this field; a null
        /// argument leaves the field without items.
        /// </summary>
        public ListField(ListFieldItemCollection listFieldItems) : base()
        {
            this.listFieldItems = listFieldItems;
        }

        public ListField(string softkeyBar, bool visible, string key, string fileName, ListFieldItemCollection listFieldItems) : base(string.Empty, false, softkeyBar, visible, key, fileName)
        {
            this.listFieldItems = listFieldItems;
        }

        public ListField(bool enable, string softkeyBar, bool visible, string key, string fileName, VWCodeGenerator.Interfaces.IInlineForm parent) : base(string.Empty, enable, softkeyBar, visible, key, fileName, parent)
		{
		}

        public ListField(bool enable, string softkeyBar, bool visible, string key, string fileName, VWCodeGenerator.Interfaces.IInlineForm parent, VWCodeGenerator.Interfaces.VisualGroupModifier visualGroup) : base(string.Empty, enable, softkeyBar, visible, key, fileName, parent, visualGroup)
        {
        }

        public ListField(bool enable, string softkeyBar, bool visible, string key, string fileName, VWCodeGenerator.Interfaces.IInlineForm parent, ListFieldItemCollection listFieldItems) : base(string.Empty, enable, softkeyBar, visible, key, fileName, parent)
        {
            this.listFieldItems =  listFieldItems;
        }

        /// <summary>
		/// Gets or sets the Value of this list field instance
		/// </summary>
		public override string Value
		{
			get
			{
				if (ListItems != null && ListItems.Count > 0)
				{
                    // Example: with three items and pos 2 this returns the second item's Value;
                    // with pos 5 it returns "Item 5 fault".
                    if ((Position <= ListItems.Count) && (Position > 0) && !selectItemError)
					{
                        return ListItems[Position - 1].Value;
					}
                    else
                    {
                        return String.Format("Item {0} fault", Position);
                    }
				}
				else	// list items should always be defined at this point!!
				{
                    return String.Empty;
				}
			}
			set
			{
                try
                {
                    if (listFieldItems == null || ListItems.Count == 0)
                    {
                        pos = 0;
                        return;
                    }

                    if (ListItems.Contains(value))
                    {
                        // Looks the item up by value and turns its 0-based index into a 1-based
                        // position: setting "B" in A, B, C gives pos 2.
                        pos = 1 + listFieldItems.IndexOf(listFieldItems.GetListFieldItem(value));
                        selectItemError = false;
                    }
                    else
                    {
                        // An unknown value keeps an existing faulty position so the fault stays
                        // visible; otherwise it falls back to the first item.
                        if (selectItemError)
                            return;
                        else 
                            pos = 1;
                    }
                }
                catch
                {
                    // Any exception from the lookups leaves no selection.
                    pos = 0;
                }

			}
		}
        
        /// <summary>
		/// Gets or sets the position within the list of List Field Items for this instance
		/// </summary>
		public int Position
		{
			get
			{
                return pos;
			}
			set
			{
                if (listFieldItems == null || ListItems.Count == 0)
                {
                    pos = 0;
                    return;
                }
                // The number is stored even when out of range; only the flag records that it is
                // invalid.
                if (value <= ListItems.Count && value > 0) 
                {
                    selectItemError = false;
                }
                else
                {
                    selectItemError = true;
                }
                pos = value;
            }
        }

        public bool SetItemKey(string itemKey)
        {
            foreach (ListFieldItem lfi in ListItems)
            {
                if (lfi.Key == itemKey)
                {
                    // The position is found again through the matched item's Value, not taken from
                    // the loop.
                    pos = 1 + listFieldItems.IndexOf(listFieldItems.GetListFieldItem(lfi.Value));
                    selectItemError = false;
                    // With AddMissingItem off, a placeholder left from an earlier call is dropped
                    // once a real key matches.
                    if(forcedItem != null && !AddMissingItem)
                    {
                        listFieldItems.Remove(forcedItem);
                        forcedItem = null;
                    }
                    return true;
                }
            }
            if (AddMissingItem && itemKey != String.Empty)
            {
                if(forcedItem != null)
                    ListItems.Remove(forcedItem);
                // Example: with three items and key "X7", this appends "X7 (unspecified)" and pos
                // becomes 4, since the placeholder is the last item.
                forcedItem = new ListFieldItem(String.Format("{0} (unspecified)", itemKey), itemKey);
                ListItems.Add(forcedItem);
                pos = listFieldItems.Count;
                selectItemError = false;
                return true;
            }
            // Goes through the Position setter, so an empty list yields pos 0.
            Position = 1;
            return false;
        }

        public bool AddMissingItem
        {
            get
            {
                return adddMissingItem;
            }
            set
            {
                adddMissingItem = value;
            }
        }

        /// <summary>
        /// pos and selectItemError are kept; while the list is empty, Value and ItemKey return
        /// String.Empty until a new selection is made.
        /// </summary>
        public void ClearItems()
        {
            listFieldItems.Clear();
            forcedItem = null;
        }

        public string ItemKey
        {
            get
            {
                if (ListItems != null && ListItems.Count > 0 && Position <= ListItems.Count
                        && Position > 0 && !selectItemError)
                {
                    return ListItems[Position - 1].Key;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public bool IsUserList
        {
            get
            {
                return isUserList;
            }
            set
            {
                isUserList = value;
            }
        }

		/// <summary>
		/// Gets or Sets a list by reference of the list items that can be drawn down
		/// </summary>
        public ListFieldItemCollection ListItems
		{
			get
			{
				return listFieldItems;
			}
			// Replaces the collection without changing pos or forcedItem.
			set
			{
				listFieldItems = value;
			}
		}

		/// <summary>
		/// Gets the XML string representation for this object
		/// </summary>
		public override string XMLString
		{
			get
			{
				System.Text.StringBuilder xml = new System.Text.StringBuilder();

                // On a fault the selected index points one past the real items, at the fault item
                // appended below.
                int selectedPosition = selectItemError ? ListItems.Count + 1 : Position;
                xml.AppendFormat("<List SelectedItem=\"{0}\" Visible=\"{1}\">{2}",
					selectedPosition,
					Visible.ToString().ToLower(),
					Environment.NewLine);
					
                foreach(ListFieldItem lfi in listFieldItems)
				{
					xml.AppendFormat("  {0}", lfi.XMLString);
				}

                if(selectItemError) //old value selection fault!
                {
                    xml.AppendFormat("<Item Disp=\"{0}\"/>{1}",
                        Value,
                        Environment.NewLine);
                }

				xml.Append("</List>" + Environment.NewLine);

				return xml.ToString();
			}
		}

        public override object Clone()
        {
            // Only the items are copied, as a cloned collection; the copy's position, flags and
            // placeholder start at their defaults.
            ListField tmpListField = new ListField(Enable, SoftkeyBar, Visible, Key, FileName, Parent, VisualGroup);
            tmpListField.ListItems = (ListFieldItemCollection) listFieldItems.Clone();
            return tmpListField;
        }
    }
}
