/*
 * Tags enum members with an icon name and reads that name back from an enum value by reflection.
 */
namespace BelneVel.PartialProjectHandler.IoOffset.Enums
{
    using System;
    using System.Linq;

    [AttributeUsage(AttributeTargets.Field)]
    public class IconNameAttribute : Attribute
    {
        private readonly string _name;

        public IconNameAttribute(string name)
        {
            this._name = name;
        }

        public static string Get(object enm)
        {
            if (enm != null)
            {
                // The member is found by the value's name, so a value without one named member,
                // such as a combined flag, gives an empty array and thus null.
                var memberInfo = enm.GetType().GetMember(enm.ToString());
                var att = memberInfo.Any()
                              ? Attribute.GetCustomAttribute(memberInfo[0], typeof(IconNameAttribute)) as IconNameAttribute
                              : null;

                if (memberInfo.Any() && att != null)
                {
                    return att._name;
                }
            }

            return null;
        }
    }
}
