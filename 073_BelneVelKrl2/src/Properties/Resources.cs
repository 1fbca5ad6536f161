/*
 * Serves localized message strings from the embedded resource set
 * "BelneVel.Krl2.Properties.Resources" through static read-only properties, one per resource key.
 * The first read of ResourceManager builds a System.Resources.ResourceManager over the assembly
 * holding the Resources type and caches it in a static field. Every string property then calls
 * GetString on that shared manager with its key and the culture held in Culture. Culture can be
 * set at any time, and each later lookup uses the new value.
 */
using System.Reflection;

namespace BelneVel.Krl2.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {


        /// <summary>
        /// Cached manager; it stays null until the ResourceManager getter first runs and is then
        /// reused by every string property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Culture passed to every GetString call; while it is null, ResourceManager falls back to
        /// the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// All members are static, so an instance carries no state of its own.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // A null field means no lookup has run yet, so the manager is built here once and
                // reused on later reads.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource's name in this assembly, or
                    // lookups throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BelneVel.Krl2.Properties.Resources", typeof(Resources).GetTypeInfo().Assembly);
                    // The manager is fully constructed in a local before it is published to the
                    // shared field.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // Returns whatever was last assigned, including null when nothing has been set.
                return resourceCulture;
            }
            set
            {
                // Static, so one assignment changes the language of every later message read
                // anywhere in the program.
                resourceCulture = value;
            }
        }

        internal static string EndOfFileExpected
        {
            get
            {
                // Each read performs a fresh lookup rather than caching the string, so a change to
                // Culture takes effect on the next read; GetString returns null when no culture
                // has an entry for the key.
                return ResourceManager.GetString("EndOfFileExpected", resourceCulture);
            }
        }

        internal static string FoundInvalidText
        {
            get
            {
                return ResourceManager.GetString("FoundInvalidText", resourceCulture);
            }
        }

        internal static string IntegerOutOfRange
        {
            get
            {
                // The key is matched case-sensitively by default, so it must equal the resource
                // entry name exactly.
                return ResourceManager.GetString("IntegerOutOfRange", resourceCulture);
            }
        }

        internal static string InvalidAnoutOnArgument
        {
            get
            {
                return ResourceManager.GetString("InvalidAnoutOnArgument", resourceCulture);
            }
        }

        internal static string InvalidBlendingParameter
        {
            get
            {
                return ResourceManager.GetString("InvalidBlendingParameter", resourceCulture);
            }
        }

        internal static string InvalidBrakeParameter
        {
            get
            {
                return ResourceManager.GetString("InvalidBrakeParameter", resourceCulture);
            }
        }

        internal static string InvalidConstModifierInSourcefile
        {
            get
            {
                // Same pattern as the other properties: the literal key passed to GetString is the
                // only link to the resource file, so renaming the property alone keeps the lookup
                // working, but renaming the key breaks it.
                return ResourceManager.GetString("InvalidConstModifierInSourcefile", resourceCulture);
            }
        }

        internal static string InvalidDataType
        {
            get
            {
                return ResourceManager.GetString("InvalidDataType", resourceCulture);
            }
        }

        internal static string InvalidDeclarationLocation
        {
            get
            {
                return ResourceManager.GetString("InvalidDeclarationLocation", resourceCulture);
            }
        }

        internal static string InvalidExpression
        {
            get
            {
                return ResourceManager.GetString("InvalidExpression", resourceCulture);
            }
        }

        internal static string InvalidGlobalModifierInSourcefile
        {
            get
            {
                return ResourceManager.GetString("InvalidGlobalModifierInSourcefile", resourceCulture);
            }
        }

        internal static string InvalidIdentifier
        {
            get
            {
                return ResourceManager.GetString("InvalidIdentifier", resourceCulture);
            }
        }

        internal static string InvalidIdWhereWithIsRequired
        {
            get
            {
                // The culture used is the one stored at the moment of this read, not at class
                // load.
                return ResourceManager.GetString("InvalidIdWhereWithIsRequired", resourceCulture);
            }
        }

        internal static string InvalidInitialisationInSourceFile
        {
            get
            {
                return ResourceManager.GetString("InvalidInitialisationInSourceFile", resourceCulture);
            }
        }

        internal static string InvalidInterruptStatement
        {
            get
            {
                return ResourceManager.GetString("InvalidInterruptStatement", resourceCulture);
            }
        }

        internal static string InvalidNoPointOperator
        {
            get
            {
                return ResourceManager.GetString("InvalidNoPointOperator", resourceCulture);
            }
        }

        internal static string InvalidParameterCount
        {
            get
            {
                return ResourceManager.GetString("InvalidParameterCount", resourceCulture);
            }
        }

        internal static string InvalidWithKeyword
        {
            get
            {
                return ResourceManager.GetString("InvalidWithKeyword", resourceCulture);
            }
        }

        internal static string KeywordExpected
        {
            get
            {
                return ResourceManager.GetString("KeywordExpected", resourceCulture);
            }
        }

        internal static string MissingTokenMultiChar
        {
            get
            {
                // This key and MissingTokenSingleChar are looked up independently, and each may
                // resolve from a different culture file when one lacks a translation, through the
                // manager's fallback chain.
                return ResourceManager.GetString("MissingTokenMultiChar", resourceCulture);
            }
        }

        internal static string MissingTokenSingleChar
        {
            get
            {
                return ResourceManager.GetString("MissingTokenSingleChar", resourceCulture);
            }
        }

        internal static string RealOutOfRange
        {
            get
            {
                return ResourceManager.GetString("RealOutOfRange", resourceCulture);
            }
        }

        internal static string StrucNameToLong
        {
            get
            {
                // The key is used exactly as spelled here; the resource entry must carry the same
                // spelling for the lookup to succeed.
                return ResourceManager.GetString("StrucNameToLong", resourceCulture);
            }
        }

        internal static string TxtEarlyExit
        {
            get
            {
                // Properties prefixed Txt follow the same lookup path as all others; the prefix
                // has no effect on how the value is resolved.
                return ResourceManager.GetString("TxtEarlyExit", resourceCulture);
            }
        }

        internal static string TxtFailedPredicate
        {
            get
            {
                return ResourceManager.GetString("TxtFailedPredicate", resourceCulture);
            }
        }

        internal static string TxtMismatchedNotSet
        {
            get
            {
                return ResourceManager.GetString("TxtMismatchedNotSet", resourceCulture);
            }
        }

        internal static string TxtMismatchedSet
        {
            get
            {
                return ResourceManager.GetString("TxtMismatchedSet", resourceCulture);
            }
        }

        internal static string TxtMismatchedToken
        {
            get
            {
                return ResourceManager.GetString("TxtMismatchedToken", resourceCulture);
            }
        }

        internal static string TxtMismatchedTreeNode
        {
            get
            {
                return ResourceManager.GetString("TxtMismatchedTreeNode", resourceCulture);
            }
        }

        internal static string TxtMissingToken
        {
            get
            {
                return ResourceManager.GetString("TxtMissingToken", resourceCulture);
            }
        }

        internal static string TxtNoViableAlt
        {
            get
            {
                return ResourceManager.GetString("TxtNoViableAlt", resourceCulture);
            }
        }

        internal static string TxtParseError
        {
            get
            {
                return ResourceManager.GetString("TxtParseError", resourceCulture);
            }
        }

        internal static string TxtUnwantedToken
        {
            get
            {
                return ResourceManager.GetString("TxtUnwantedToken", resourceCulture);
            }
        }

        internal static string UndefinedDataType
        {
            get
            {
                // If the satellite file for the current culture lacks this entry, the manager
                // falls back to the neutral resources before returning null.
                return ResourceManager.GetString("UndefinedDataType", resourceCulture);
            }
        }

        internal static string UnknownFunction
        {
            get
            {
                return ResourceManager.GetString("UnknownFunction", resourceCulture);
            }
        }

        internal static string UnknownVariable
        {
            get
            {
                // Like every entry here, the returned string may be null when no culture provides
                // the key, so callers formatting it should expect that case.
                return ResourceManager.GetString("UnknownVariable", resourceCulture);
            }
        }
    }
}
