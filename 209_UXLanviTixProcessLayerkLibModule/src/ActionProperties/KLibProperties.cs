/*
 * Keeps one shared, lazily built list of named add-on settings and reads and writes them by name.
 * GetInstance creates the single instance on its first call. The Properties getter builds the list
 * from Init on first access, so no setting exists until something reads Properties or calls
 * GetProperty, GetValue or SetValue. Each public string key is the Name of one list entry, and
 * GetValue and SetValue both find their entry through GetProperty.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

#endregion

namespace UX.LanviTix.ProcessLayer.kLibModules.ActionProperties
{
    public class KLibProperties
    {
        #region Singleton

        /// <summary>
        /// Cached instance; null until GetInstance first runs, then reused by every later call.
        /// </summary>
        private static KLibProperties _instance;

        private KLibProperties()
        { }

        #endregion

        #region Public Members

        /// <summary>
        /// nameof makes each key equal to its own field name, so ConvertLines holds the text
        /// ConvertLines. Init uses these same fields as entry names, so renaming a field also
        /// renames its key.
        /// </summary>
        public static readonly string ConversionActivated = nameof(ConversionActivated);
        public static readonly string ConvertCategoryGantry = nameof(ConvertCategoryGantry);
        public static readonly string ConvertCategoryLinearUnit = nameof(ConvertCategoryLinearUnit);
        public static readonly string ConvertCategoryRobotPositioners = nameof(ConvertCategoryRobotPositioners);
        public static readonly string ConvertCategoryRobots = nameof(ConvertCategoryRobots);
        public static readonly string ConvertDofTypeCustom = nameof(ConvertDofTypeCustom);
        public static readonly string ConvertDofTypeRotational = nameof(ConvertDofTypeRotational);
        public static readonly string ConvertDofTypeTranslational = nameof(ConvertDofTypeTranslational);
        public static readonly string ConvertInvisibleNodes = nameof(ConvertInvisibleNodes);
        public static readonly string ConvertLines = nameof(ConvertLines);
        public static readonly string ConvertTriangles = nameof(ConvertTriangles);
        public static readonly string EnableDetectors = nameof(EnableDetectors);
        public static readonly string ListenerUpdateAfterDelay = nameof(ListenerUpdateAfterDelay);
        public static readonly string ListenerUpdateDelay = nameof(ListenerUpdateDelay);

        public IList<IProperty> Properties
        {
            get
            {
                // Init runs only while the field is still null, so later reads return the same
                // list, including any values changed through SetValue.
                _properties = _properties ?? Init();
                return _properties;
            }
            private set => _properties = value;
        }

        /// <summary>
        /// Builds the instance on the first call only; the constructor is private, so this is the
        /// only way to get one.
        /// </summary>
        public static KLibProperties GetInstance()
        {
            return _instance ?? (_instance = new KLibProperties());
        }

        /// <summary>
        /// Returns the first entry whose Name matches, or null when none does. If two entries
        /// shared a name, only the earlier one would ever be found.
        /// </summary>
        public IProperty GetProperty(string propertyName)
        {
            return Properties.FirstOrDefault(p => p.Name == propertyName);
        }

        /// <summary>
        /// Returns the stored value only when the entry exists and is a UxProperty of exactly T;
        /// otherwise the caller's default comes back. Example: GetValue(ListenerUpdateDelay, 0)
        /// yields 200, but GetValue(ListenerUpdateDelay, false) yields false, because that entry is
        /// a UxProperty of int.
        /// </summary>
        public T GetValue<T>(string propertyName, T defaultValue)
        {
            var value = GetProperty(propertyName);
            return value is UxProperty<T>
                ? (T)value?.Value
                : defaultValue;
        }

        /// <summary>
        /// Skips the write when the new value equals the current one. For example,
        /// SetValue(ConvertLines, true) on the initial list finds true already stored and returns
        /// without touching the entry.
        /// </summary>
        public void SetValue<T>(string propertyName, T setValue)
        {
            var getValue = (T)GetProperty(propertyName)?.Value;
            // A current value of null never counts as equal, so it always leads to the write
            // below.
            if (getValue?.Equals(setValue) == true)
                return;
            GetProperty(propertyName).Value = setValue;
        }

        #endregion

        private IList<IProperty> _properties;

        /// <summary>
        /// Builds the defaults. Three flags start false (ConvertInvisibleNodes,
        /// ConversionActivated, EnableDetectors), the other nine flags start true, and the two
        /// integers start at 200 and 2000. NotifyOnChanges is set on every entry.
        /// </summary>
        protected virtual IList<IProperty> Init()
        {
            return new List<IProperty>
            {
                new UxProperty<bool>
                {
                    Name = ConvertInvisibleNodes,
                    Value = false,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertTriangles,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertLines,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertCategoryLinearUnit,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertCategoryGantry,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertCategoryRobots,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertCategoryRobotPositioners,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertDofTypeCustom,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertDofTypeTranslational,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConvertDofTypeRotational,
                    Value = true,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = ConversionActivated,
                    Value = false,
                    NotifyOnChanges = true
                },
                new UxProperty<bool>
                {
                    Name = EnableDetectors, 
                    Value = false,
                    NotifyOnChanges = true
                },
                new UxProperty<int>
                {
                    Name = ListenerUpdateDelay,
                    Value = 200,
                    NotifyOnChanges = true
                },
                new UxProperty<int>
                {
                    Name = ListenerUpdateAfterDelay,
                    Value = 2000,
                    NotifyOnChanges = true
                }
            };
        }
    }
}
