/*
 * Presents one configured list entry as a group of InlineForm controls: a label, a selection list,
 * an integer index field and a unit label. Each list item may carry an index range. GetField
 * gathers these ranges into ItemIndexDictionary. Whenever the selected item has such a range,
 * DoAdjustIndexField shows the index field, narrows its range and resets an out-of-range value;
 * otherwise it hides the field. Saving and parameter writes store both the selected name under
 * ParamKey and the index under ItemIndexKey, which is fixed once during construction.
 * ParameterString lets the selected item and its index range each reformat their part before the
 * overall pattern is applied.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Helper;
using BelneVel.DraraNor.InlineForms.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Fields
{
    /// <summary>
    /// Implementation for class <see cref="IInlineFormField"/>
    /// </summary>
    public class ListInlineFormField : InlineFormField, IInlineFormField<string>
    {
        private readonly FieldList fieldConfig;

        /// <summary>
        /// Integer control for the per-item index. It is created in GetField and then shown or
        /// hidden by DoAdjustIndexField.
        /// </summary>
        private InlineFormIntField fieldIndex;

        /// <summary>
        /// Selected item name at construction, after the fallback to the first item. IsChanged
        /// compares only this name, so an index-only edit does not count as changed.
        /// </summary>
        private string initValue;

        /// <summary>
        /// Konstruktor ListInlineFormField
        /// </summary>
        /// <param name="parent">Container Class</param>
        /// <param name="key">Identifier for ilf-field</param>
        /// <param name="fieldConfig">Configuraion</param>
        public ListInlineFormField(Fields parent, string key, FieldList fieldConfig) : base(parent, key, fieldConfig)
        {
            this.fieldConfig = fieldConfig;
            GetField();
        }

        /// <summary>
        /// Wert des Feldes
        /// </summary>
        public string Value
        {
            get => ((InlineFormListField)Field).Value;
            set => ((InlineFormListField)Field).Value = value;
        }

        /// <summary>
        /// Verlinkung Change-Ereignis
        /// </summary>
        public Action<ChildBase, string, string> OnChanged => null;

        /// <summary>
        /// Index-Wert
        /// </summary>
        public string IndexValue
        {
            get
            {
                // A hidden or missing index field yields an empty string, so the fold and
                // parameter strings then carry no index.
                return fieldIndex == null || !fieldIndex.IsVisible ? string.Empty : fieldIndex.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// InlineForm String
        /// </summary>
        public override string InlineFormString
        {
            get
            {
                // The default pattern joins label, item, index and unit, e.g. Tool, A, 3 and mm
                // give ToolA3mm.
                var pattern = string.IsNullOrEmpty(FieldConfig.ToFoldPattern) ? "{0}{1}{2}{3}" : FieldConfig.ToFoldPattern;
                return string.Format(pattern, Label, Value, IndexValue, Unit);
            }
        }

        /// <summary>
        /// On Changed Flag
        /// </summary>
        public override bool IsChanged => initValue != Value;

        /// <summary>
        /// Verlinkung Change-Ereignis
        /// </summary>
        public Action<ChildBase, int, int> OnChangedIndex { get; set; }

        /// <summary>
        /// Parameter-String
        /// </summary>
        public override string ParameterString
        {
            get
            {
                var pattern = FieldConfig.ToParameterPattern;
                if (string.IsNullOrEmpty(pattern))
                {
                    return string.Empty;
                }

                var valueDtType = Value;

                // The first item whose name matches the selection and has its own pattern
                // reformats the value, e.g. pattern T{0} turns A into TA. Otherwise the raw name
                // is used.
                foreach (var item in fieldConfig.ListItem)
                {
                    if (item.Name == Value && item.ToParameterPattern != null)
                    {
                        valueDtType = string.Format(item.ToParameterPattern, Value);
                        break;
                    }
                }

                string indexDtType = string.Empty;

                // Only a selection with an index range adds an index part. That range's pattern
                // formats it when set, e.g. I{0} with index 3 gives I3; otherwise the plain
                // IndexValue is used.
                if (ItemIndexDictionary.ContainsKey(((InlineFormListField)Field).Value))
                {
                    var ilfIndex = ItemIndexDictionary[((InlineFormListField)Field).Value];
                    if (ilfIndex.ToParameterPattern != null)
                    {
                        indexDtType = string.Format(ilfIndex.ToParameterPattern, IndexValue);
                    }
                    else
                    {
                        indexDtType = IndexValue;
                    }
                }

                return string.Format(pattern, Label, valueDtType, indexDtType, Unit);
            }
        }

        /// <summary>
        /// Dictionary mit alle vorhandenen Bereiche
        /// </summary>
        private Dictionary<string, ItemIndex> ItemIndexDictionary { get; set; }

        /// <summary>
        /// Key für die Speicherung des Index-Wert im Cache
        /// </summary>
        private string ItemIndexKey { get; set; }

        #region ILFField

        /// <summary>
        /// Wert in den globalen Cache zurückschreiben
        /// </summary>
        public override void SaveParameter()
        {
            Parent.GlobalCache.AddOrChange(ParamKey, Value);
            // The index value is cached even when the index field is hidden, whereas
            // SetInlineFormParameter writes the empty IndexValue in that case.
            Parent.GlobalCache.AddOrChange(ItemIndexKey, fieldIndex.Value);
        }

        /// <summary>
        /// Wert in die InlineForm-Parameter schreiben
        /// </summary>
        public override void SetInlineFormParameter()
        {
            Parent.IlfParameters.AddOrChange(ParamKey, Value.ToString(CultureInfo.InvariantCulture));
            Parent.IlfParameters.AddOrChange(ItemIndexKey, IndexValue);
        }

        #endregion

        /// <summary>
        /// Zustand der Feldes für Index anpassen
        /// </summary>
        private void DoAdjustIndexField()
        {
            if (ItemIndexDictionary.ContainsKey(((InlineFormListField)Field).Value))
            {
                var ilfIndex = ItemIndexDictionary[((InlineFormListField)Field).Value];

                // The index field takes the selected item's bounds. For example, with Min 1, Max 4
                // and DefaultValue 2, a current index of 7 is reset to 2, while 3 is kept.
                fieldIndex.Min = ilfIndex.Min;
                fieldIndex.Max = ilfIndex.Max;
                if (fieldIndex.Value < ilfIndex.Min || fieldIndex.Value > ilfIndex.Max)
                {
                    fieldIndex.Value = ilfIndex.DefaultValue;
                }
                fieldIndex.IsVisible = true;
            }
            else
            {
                fieldIndex.IsVisible = false;
            }
        }

        /// <summary>
        /// Ermittelt aus dem Cache den Initialen Wert
        /// </summary>
        private void GetField()
        {
            // Must exist before the loop below fills it and before ParameterString or
            // DoAdjustIndexField read it.
            ItemIndexDictionary = new Dictionary<string, ItemIndex>();

            // Initialwert aus der Konfiguration
            initValue = Functions.GetInitListFieldValue(Parent.GlobalCache, ParamKey, Parent.IlfParameters, fieldConfig);

            var ilfGrp = Parent.IlfGenerator.AddGroup();
            ilfGrp.Translate = false;

            LabelField = ilfGrp.AddLabel(string.IsNullOrEmpty(fieldConfig.Label) ? string.Empty : fieldConfig.Label);
            LabelField.Translate = false;

            var itemList = new Dictionary<string, string>();

            foreach (var item in fieldConfig.ListItem)
            {
                // itemList.Add and ItemIndexDictionary.Add throw ArgumentException on a duplicate
                // item name, so names must be unique.
                itemList.Add(item.Name, item.Name);
                if (item.ItemIndex != null)
                {
                    // A MaxReference that names an existing InlineForm parameter overrides Max by
                    // converting that parameter's text, with the configured Max as fallback. The
                    // result is written back onto the configuration item itself.
                    if (!string.IsNullOrEmpty(item.ItemIndex.MaxReference) && Parent.IlfParameters.ContainsKey(item.ItemIndex.MaxReference))
                    {
                        item.ItemIndex.Max = Functions.ConvertToInt(Parent.IlfParameters[item.ItemIndex.MaxReference], item.ItemIndex.Max);
                    }
                    ItemIndexDictionary.Add(item.Name, item.ItemIndex);
                }
            }

            // An initial value that is not among the items falls back to the first item. With no
            // items at all, First throws InvalidOperationException.
            if (!itemList.ContainsKey(initValue))
            {
                initValue = itemList.Keys.First();
            }

            var ilfList = ilfGrp.AddListField(ParamKey, itemList, OnChangedAction);
            ilfList.Translate = false;
            ilfList.TranslateValues = false;
            ilfList.Value = initValue;
            ilfList.IsVisible = true;

            // The default index key is ParamKey plus index, e.g. tool gives toolindex. If the
            // initial item has a range, that range's key replaces it; otherwise the key of the
            // first range enumerated does. The key then stays the same for later selections.
            ItemIndexKey = ParamKey + "index";

            if (ItemIndexDictionary.ContainsKey(initValue))
            {
                ItemIndexKey = ItemIndexDictionary[initValue].ParamKey;
            }
            else
            {
                foreach (var ilfIndexStartWert in ItemIndexDictionary.Values)
                {
                    ItemIndexKey = ilfIndexStartWert.ParamKey;
                    break;
                }
            }

            // The start index is read under the same key it is saved under.
            var initWertIndex = Functions.GetInitIntegerFieldValue(Parent.GlobalCache, ItemIndexKey, Parent.IlfParameters, 1);
            // Created with a broad range of 1 to 8192; DoAdjustIndexField then narrows it to the
            // selected item's range.
            fieldIndex = ilfGrp.AddIntField(ItemIndexKey, 1, 8192, initWertIndex, OnChangedIndexAction);
            fieldIndex.Translate = false;

            UnitField = ilfGrp.AddLabel(string.IsNullOrEmpty(fieldConfig.Unit) ? string.Empty : fieldConfig.Unit);
            UnitField.Translate = false;

            LabelField.IsVisible = fieldConfig.Visible;
            LabelField.IsEnabled = fieldConfig.Enabled;

            ilfList.IsVisible = fieldConfig.Visible;
            ilfList.IsEnabled = fieldConfig.Enabled;

            UnitField.IsVisible = fieldConfig.Visible;
            UnitField.IsEnabled = fieldConfig.Enabled;

            // Field must be set before DoAdjustIndexField, which reads the selection through it.
            Field = ilfList;

            DoAdjustIndexField();
        }

        /// <summary>
        /// On Changed Ereignis
        /// </summary>
        private void OnChangedAction(ChildBase child, string oldValue, string newValue)
        {
            OnChanged?.Invoke(child, oldValue, newValue);
            // Adjusting the index field before notifying the parent lets the parent see the index
            // range and visibility of the new selection.
            DoAdjustIndexField();
            Parent.OnChangedValue(child);
        }

        /// <summary>
        /// On Changed Ereignis - Index
        /// </summary>
        private void OnChangedIndexAction(ChildBase child, int oldValue, int newValue)
        {
            // Index edits notify the OnChangedIndex subscriber and then the container, in the same
            // order as list edits.
            OnChangedIndex?.Invoke(child, oldValue, newValue);
            Parent.OnChangedValue(child);
        }
    }
}
