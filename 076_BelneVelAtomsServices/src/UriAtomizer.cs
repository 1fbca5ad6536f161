/*
 * Sets values in a domain object's properties tree addressed by "wov" URIs. The host picks the
 * object: its first dot-separated part is skipped, and later parts walk public properties by name
 * or take list elements by 1-based index. The local path gives the property or node path, with an
 * optional ":type" suffix. SetProperty resolves the root, parses the URI, and then either creates
 * a node (path ends in "/") or stores a converted value. It then records its type metadata, adds a
 * catalog-editor access right and checks the type, all inside one OsTrans. Recognised type ids are
 * string, bool/boolean, integer/int/int32 and double, in any letter case.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

using Syritia.ObjectStore;
using Syritia.Atom;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;

namespace BelneVel.AtomsServices
{
    public class UriAtomizer
    {
        private readonly INamedDomainObject target;

        public UriAtomizer(INamedDomainObject target)
        {
            this.target = target;
        }

        public static object ConvertValueType(object value, string typeId)
        {
            var type = ToType(typeId);
            if (type == null)
            {
                // An unrecognised id throws InvalidCastException instead of returning the value
                // unchanged.
                throw new InvalidCastException("Unknown typeId: " + typeId);
            }

            return ConvertValueType(value, type);
        }

        public static bool TryParseUri(Uri uri, out string path, out string type)
        {
            // A wrong scheme throws instead of returning false.
            if (uri.Scheme != "wov")
            {
                throw new ArgumentException("Unknown uri scheme!", "uri");
            }

            type = null;

            path = uri.LocalPath;
            int pos;
            if ((pos = path.LastIndexOf(':')) != -1)
            {
                type = path.Substring(pos + 1);
                path = path.Substring(0, pos);
            }

            if (path.StartsWith(@"/root/", StringComparison.InvariantCultureIgnoreCase))
            {
                path = path.Substring("/root/".Length);
                return true;
            }
            else if (path.StartsWith("/propertiesroot/", StringComparison.InvariantCultureIgnoreCase))
            {
                path = path.Substring("/propertiesroot/".Length);
                return true;
            }
            // Without a known root prefix, leading slashes are trimmed and the path is valid only
            // if a slash follows its first character. "/x/y" becomes "x/y" (true); "/x" becomes
            // "x" (false).
            path = path.TrimStart(new[] { '/' });
            return path.IndexOf('/') > 0;
        }

        public static IPropertiesNode GetRootNode(INamedDomainObject target, string host)
        {
            var parts = host.Split(new[] { '.' });
            if (parts.Length <= 1)
            {
                return target.PropertiesRoot;
            }

            //deep
            object o = target;
            // Starts at index 1, so the host's first part is skipped. "cell.Robots.2" reads the
            // Robots property and then takes its second element.
            for (int i = 1; i < parts.Length; i++)
            {
                int n;
                if (int.TryParse(parts[i], out n))
                {
                    //list element
                    var list = (IList)o;
                    // n - 1 makes the index 1-based, so "0" asks for element -1.
                    o = list[n - 1];
                }
                else
                {
                    // Property names are matched case-insensitively. An unknown name makes
                    // GetProperty return null, and GetValue then throws.
                    o = o.GetType().GetProperty(parts[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).GetValue(o);
                }
            }

            return ((INamedDomainObject)o).PropertiesRoot;
        }

        public void SetProperty(Uri uri, object value, bool visible = false)
        {
            // EndUpdate runs only on the success path; every throw below leaves the transaction
            // without it.
            using (var osTrans = new OsTrans(target))
            {
                var rootNode = GetRootNode(target, uri.Host);
                string path;
                string type;
                if (TryParseUri(uri, out path, out type))
                {
                    if (path.EndsWith("/"))
                    {
                        //not a property but a property tree node
                        if (type != null)
                        {
                            throw new ArgumentException("Uries that lead to an IPropertiesNode can not specify a type", "type");
                        }

                        if (value != null)
                        {
                            throw new ArgumentException("Uries that lead to an IPropertiesNode can not specify a value", "value");
                        }

                        // The node is created only when it is absent, so repeating the call
                        // changes nothing.
                        if (!rootNode.ContainsNode(path))
                        {
                            rootNode.CreateNode(path);
                        }
                    }
                    else
                    {
                        //it's a property

                        IPropertyDescription property = SetPropertyValue(rootNode, path, type, value);
                        // With no type given, the stored Type metadata is the stored value's own
                        // type. An unknown type id makes ToType return null, and .FullName then throws.
                        property.SetMetaDataValue("Type", (type == null && property.Value != null ? property.Value.GetType() : ToType(type ?? "string")).FullName);
                        var agRight = property.AccessRights.AddNew();
                        // Read is always granted. A visible property gets
                        // IgnoreWriteOnVisibleProperty, and any other gets DefaultWrite.
                        agRight.Mode = AccessRightMode.DefaultRead | (visible ? AccessRightMode.IgnoreWriteOnVisibleProperty : AccessRightMode.DefaultWrite);
                        agRight.Identifier = KnownTools.CatalogEditor.ToString();


                        // The type is checked only after the value, metadata and access right are
                        // already set, so a mismatch throws before EndUpdate.
                        if (!IsCorrectType(property.Value, type))
                        {
                            throw new Exception("Set property with unexpected type!");
                        }
                    }

                    osTrans.EndUpdate();
                    return;
                }

                throw new Exception("Uri is not correct");
            }
        }

        internal static object ConvertValueType(object value, Type type)
        {
            // The invariant culture makes text like "1.5" convert to a double the same way on
            // every locale.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        internal static bool IsCorrectType([NotNull] object value, string typeId)
        {
            if (value == null)
            {
                // NotNull is only an annotation; this runtime check is what actually rejects null.
                throw new ArgumentNullException("value");
            }

            if (typeId == null)
            {
                // With no type id, any value type is accepted.
                return true;
            }
            return value.GetType() == ToType(typeId);
        }

        internal static Type ToType(string typeId)
        {
            // Matching is case-insensitive. A null id fails on ToLowerInvariant.
            switch (typeId.ToLowerInvariant())
            {
                case "string":
                    return typeof(string);

                case "bool":
                case "boolean":
                    return typeof(bool);

                case "integer":
                case "int":
                case "int32":
                    return typeof(int);

                case "double":
                    return typeof(double);

                default:
                    return null;
            }
        }

        private static IPropertyDescription SetPropertyValue(IPropertiesNode rootNode, string path, string type, object value)
        {
            var result = rootNode.GetProperty(path);
            if (result != null)
            {
                //type does not change 
                if (result.Value != null && (result.Value.GetType() != value.GetType() || type == null))
                {
                    result.Value = ConvertValueType(value, result.Value.GetType());
                }
                else
                {
                    result.Value = ConvertValueType(value, type ?? "string");
                }
            }
            else
            {
                // A missing property is created with the value converted to the given type, or to
                // string when no type is given.
                result = rootNode.SetValue(path, ConvertValueType(value, type ?? "string"));
            }
            return result;
        }
    }
}
