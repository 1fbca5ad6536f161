/*
 * Reads display texts from attributes by reflection: the category of an object's type and the
 * display name of one of its properties. It falls back to the type name or the property name.
 */
using System;
using System.Reflection;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.FieldbusMerge.Utils
{
    static class LocalizedNameExtensions
    {
        public static String GetLocalizedCategory(this object instance)
        {
            var t = instance.GetType();
            // A missing attribute leaves attr null, so reading Category throws and the catch
            // returns the type name.
            try
            {
                var attr = t.GetCustomAttribute<LocalizedCategoryAttribute>();
                return attr.Category;
            }
            catch (Exception)
            {
                return t.Name;
            }
        }

        public static String GetLocalizedName(this object instance, String propertyName)
        {
            var p = instance.GetType().GetProperty(propertyName);
            if (p == null)
            {
                return propertyName;
            }

            try
            {
                var attr = p.GetCustomAttribute<LocalizedDisplayNameAttribute>();
                return attr.DisplayName;
            }
            catch (Exception)
            {
                return propertyName;
            }
        }
    }
}
