/*
 * Converts exchange-file actions to and from an INI-style text file. Deserialize reads the file
 * with comment characters switched off and turns each named section, except Version and the global
 * one, into an action. Its Type key decides the kind: a raw change-value action when a feature
 * flag is active, otherwise a key-based action whose keys are matched against the list, bool and
 * string property names in that order. Serialize rejects mixing the two kinds and rejects more
 * than one change-value action. It writes a Version header, then each section's Type and
 * properties, and saves any What file content beside the output. Both directions share the static
 * property-name lists, so keys that Serialize writes are recognised when the file is read back.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using CoreUtil.ExtensionMethods;
    using CoreUtil.IniParser;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.ExtensionMethods.DotNet;
    using XchgFileInputActionData;
    using CoreUtil.FeatureFlags;
    using FeatureFlagManagerComponent = BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;

    /// <summary>
    /// Implements the serializer for <see cref="BaseXchgFileInputAction"/> to file and from file.
    /// </summary>
    public class XchgFileInputActionSerializer : IXchgFileInputActionSerializer
    {
        /// <summary>
        /// Keys stored as TRUE/FALSE flags; each iterator property yields a fresh sequence on every
        /// enumeration.
        /// </summary>
        private static IEnumerable<string> BoolProperties
        {
            get
            {
                yield return "WholeWord";
                yield return "IgnoreCase";
                yield return "RegExp";
                yield return "ErrorsAsWarnings";
                yield return "CheckCase";
            }
        }

        /// <summary>
        /// Repeatable keys, held on the action as a list under the name plus "s" (for example
        /// "Start" maps to "Starts"); in the file the first entry uses the bare name and later
        /// entries carry their index.
        /// </summary>
        private static IEnumerable<string> ListProperties
        {
            get
            {
                yield return "Start";
                yield return "End";
                yield return "After";
                yield return "Before";
            }
        }

        private static IEnumerable<string> StringProperties
        {
            get
            {
                yield return "Where";
                yield return "What";
                yield return"Section";
                yield return "Line";
                yield return "Add";
                yield return "Old";
                yield return "New";
            }
        }

        /// <summary>
        /// Only flags that hold a value are written; a null flag leaves the key out, so an unset
        /// flag is not turned into FALSE.
        /// </summary>
        private static void AddBoolProperties(IniFileXchgFileInputAction xchgFileInputAction, ICollection<string> content)
        {
            foreach (var property in BoolProperties)
            {
                var boolValue = xchgFileInputAction.GetProperty<bool?>(property);
                if(boolValue != null)
                {
                    content.Add("{0}={1}".FormatInvariant(property, boolValue.Value ? "TRUE" : "FALSE"));
                }
            }
        }

        private static void AddListProperties(IniFileXchgFileInputAction xchgFileInputAction, ICollection<string> content)
        {
            foreach (var property in ListProperties)
            {
                // Example: Starts = ["a", "b", "c"] produces Start=a, Start2=b, Start3=c, because
                // the index is omitted for i = 1.
                var list = xchgFileInputAction.GetProperty<List<string>>(string.Format("{0}s", property));
                for (var i = 1; i <= list.Count; i++)
                {
                    content.Add("{0}{1}={2}".FormatInvariant(property, i > 1 ? i.ToString(CultureInfo.InvariantCulture) : string.Empty, list[i - 1]));
                }
            }
        }

        private static void AddStringProperties(IniFileXchgFileInputAction xchgFileInputAction, ICollection<string> content)
        {
            foreach (var property in StringProperties)
            {
                var stringValue = xchgFileInputAction.GetProperty<string>(property);
                // Null and empty strings are both left out of the file.
                if (!string.IsNullOrEmpty(stringValue))
                {
                    content.Add("{0}={1}".FormatInvariant(property, stringValue));
                }
            }
        }

        private static bool CheckBoolProperty(IniFileXchgFileInputAction action, string key, string value)
        {
            // Returns false for names outside the bool list, so the caller can try the next
            // category.
            var property = BoolProperties.FirstOrDefault(property => string.Equals(key, property, StringComparison.InvariantCultureIgnoreCase));
            if (property == null)
            {
             return false;   
            }

            // Any value other than "true" in any casing sets false, so the TRUE written by
            // Serialize reads back as true.
            action.SetProperty(property, string.Equals(value, "true", StringComparison.InvariantCultureIgnoreCase));

            return true;
        }

        private static bool CheckListProperty(IniFileXchgFileInputAction action, string key, string value)
        {
            // Prefix match: Start, Start2 and Start10 all append to the Starts list in the order
            // the keys are read, and the number in the key is not used for positioning.
            var property = ListProperties.FirstOrDefault(property => key.StartsWith(property, StringComparison.InvariantCultureIgnoreCase));
            if (property == null)
            {
                return false;
            }

            action.GetProperty<IList<string>>(string.Format("{0}s", property)).Add(value);

            return true;
        }

        private static bool CheckStringProperty(IniFileXchgFileInputAction action, string key, string value)
        {
            // Exact, case-insensitive match; keys that fit no category, such as Type, are ignored
            // here, and Type is read separately by GetActionType.
            var property = StringProperties.FirstOrDefault(property => string.Equals(key, property, StringComparison.InvariantCultureIgnoreCase));
            if (property == null)
            {
                return false;
            }

            action.SetProperty(property, value);

            return true;
        }

        /// <summary>
        /// Each key is used by the first category that accepts it: list first, then bool, then
        /// string; a key that none accepts is dropped.
        /// </summary>
        private static IniFileXchgFileInputAction CreateXchgFileInputAction(string sectionName, IniFileSection section)
        {
            var action = new IniFileXchgFileInputAction { ActionName = sectionName };
            foreach (var key in section.GetKeys())
            {
                var value = section[key];

                if (CheckListProperty(action, key, value))
                {
                    continue;
                }

                if (CheckBoolProperty(action, key, value))
                {
                    continue;
                }

                CheckStringProperty(action, key, value);
            }

            return action;
        }

        /// <summary>
        /// Resolves fileName against the directory and rejects any result outside it. The trailing
        /// separator keeps "/out" from also accepting "/outside/x" by prefix. Example: base
        /// "/x/out/" with "../a.txt" resolves to "/x/a.txt", which does not start with the base, so
        /// the method throws.
        /// </summary>
        private static string GetAdditionalFilePath(string directoryName, string fileName)
        {
            var baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(directoryName) ? "." : directoryName);
            if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseDirectory += Path.DirectorySeparatorChar;
            }

            var fullPath = Path.GetFullPath(Path.Combine(baseDirectory, fileName));
            if (!fullPath.StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("The file '{0}' is not located in the directory of the exchange file".FormatInvariant(fileName));
            }

            return fullPath;
        }

        private static XchgInputActionType GetActionType(IniFileSection section)
        {
            var type = section["Type"];
            if (!string.IsNullOrEmpty(type))
            {
                // The parse ignores case, so the upper-case names written by Serialize parse back;
                // an unknown name makes Enum.Parse throw ArgumentException.
                return (XchgInputActionType)Enum.Parse(typeof(XchgInputActionType), type, true);
            }

            // If no type is defined, the default type is ChangeVal
            return XchgInputActionType.ChangeValue;
        }

        private static ChangeValXchgFileInputAction DeserializeChangeValAction(string filePath)
        {
            // The whole file becomes the content, and the name comes from the file name without
            // its extension, so "dir/change.xchg" gives "change".
            var changeVal = File.ReadAllText(filePath);
            return new ChangeValXchgFileInputAction
                       {
                           Type = XchgInputActionType.ChangeValue,
                           ActionName = Path.GetFileNameWithoutExtension(filePath), 
                           Content = changeVal
                       };
        }

        /// <summary>
        /// Keeps the section's raw content rather than splitting it into keys.
        /// </summary>
        private static ChangeValXchgFileInputAction DeserializeChangeValAction(IniFileSection section)
        {
            return new ChangeValXchgFileInputAction
                       {
                           Type = XchgInputActionType.ChangeValue,
                           ActionName = section.Name,
                           SectionName = section.Name,
                           Content = section.Content,
                       };
        }

        /// <see cref="IXchgFileInputActionSerializer.Deserialize(string, IList{AdditionalFile})"/>
        public IEnumerable<BaseXchgFileInputAction> Deserialize(string filePath, IList<AdditionalFile> additionalFiles)
        {
            // Because this is an iterator, the existence check runs only on the first MoveNext; a
            // missing file yields an empty sequence.
            if(!File.Exists(filePath))
                yield break;

            // CommentChars is a static setting, so it stays cleared for all other code while this
            // enumeration is paused between items. The finally block restores it when enumeration
            // ends or the enumerator is disposed.
            var oldCommentCharsSettings = IniFileSettings.CommentChars;
            
            // Comment characters are disabled while reading, so that no content of the file is lost
            IniFileSettings.CommentChars = new string[] { };
            
            try
            {
                // convert XChg file content to an ini file
                var iniFile = IniFile.FromFile(filePath, null);
                var sections = iniFile.GetSectionNames();

                foreach (var sectionName in sections)
                {
                    // With the flag active and only a global section in the file, the whole file
                    // is returned as one change-value action; the check below then skips that
                    // global section.
                    if (FeatureFlagManagerComponent.FeatureFlagManager.IsFeatureActive(FeatureFlags.CRDB00067735_ChangeVal_FM)
                        && string.IsNullOrEmpty(sectionName) && sections.Length == 1)
                    {
                        yield return DeserializeChangeValAction(filePath);
                    }

                    // Ignore global in case a version section is available
                    if (string.IsNullOrEmpty(sectionName) || string.Equals(sectionName, "Version", StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    var section = iniFile[sectionName];

                    // determine the type of the xchg file action
                    var type = GetActionType(section);


                    // With the flag active, change-value sections keep their raw content; without
                    // the flag they take the key-based path below.
                    if (FeatureFlagManagerComponent.FeatureFlagManager.IsFeatureActive(FeatureFlags.CRDB00067735_ChangeVal_FM) && type == XchgInputActionType.ChangeValue)
                    {
                        var changeValXchgFileInputAction = DeserializeChangeValAction(section);
                        changeValXchgFileInputAction.Type = type;

                        yield return changeValXchgFileInputAction;

                        continue;
                    }

                    var xchgFileInputAction = CreateXchgFileInputAction(sectionName, section);

                    xchgFileInputAction.Type = type;
                    if (additionalFiles != null)
                    {
                        // The additional file is matched to What by name, ignoring case; if
                        // nothing matches, WhatFileContent becomes null.
                        var file = additionalFiles.FirstOrDefault(a => string.Equals(a.Name, xchgFileInputAction.What, StringComparison.InvariantCultureIgnoreCase));

                        xchgFileInputAction.WhatFileContent = file?.Content;
                    }

                    yield return xchgFileInputAction;
                }
            }
            finally
            {
                IniFileSettings.CommentChars = oldCommentCharsSettings;
            }
        }
      
      

        /// <see cref="IXchgFileInputActionSerializer.Serialize(List{BaseXchgFileInputAction}, string)"/>
        public void Serialize(List<BaseXchgFileInputAction> xchgFileInputActions, string filePath)
        {
            // create the file content
            var content = new List<string>();
            // A file holds either key-based sections or raw change-value text, never both.
            if (xchgFileInputActions.OfType<IniFileXchgFileInputAction>().Any() && xchgFileInputActions.OfType<ChangeValXchgFileInputAction>().Any())
            {
                throw new InvalidOperationException("Serializing IniFile actions and ChangeValue actions not possible");
            }

            // At most one change-value action is accepted, because its content forms the whole
            // file.
            if (!xchgFileInputActions.OfType<IniFileXchgFileInputAction>().Any() && xchgFileInputActions.OfType<ChangeValXchgFileInputAction>().Count() > 1)
            {
                throw new InvalidOperationException("Serializing multiple ChangeValue actions not possible");
            }
          
            foreach (var action in xchgFileInputActions)
            {
              
                var xchgFileInputAction = action as IniFileXchgFileInputAction;

                if (xchgFileInputAction != null)
                {
                    // The Version header is added only once, before the first key-based section,
                    // since content is empty only at that point.
                    if (!content.Any())
                    {
                        content.AddRange(new List<string> { "[Version]", "Version=1.0.0", "Type=Block", string.Empty });
                    }

                    content.Add("[{0}]".FormatInvariant(xchgFileInputAction.ActionName));
                    // The type is written in upper case, and GetActionType reads it back ignoring
                    // case.
                    content.Add("Type={0}".FormatInvariant(xchgFileInputAction.Type.ToInvariantString().ToUpper()));

                    AddStringProperties(xchgFileInputAction, content);
                    AddListProperties(xchgFileInputAction, content);
                    AddBoolProperties(xchgFileInputAction, content);

                    // The What file is written next to the output file; GetAdditionalFilePath
                    // throws if What would resolve outside that directory. The write is skipped
                    // when GetDirectoryName returns null, as it does for a root path.
                    if (xchgFileInputAction.What != null && xchgFileInputAction.WhatFileContent != null)
                    {
                        var directoryName = Path.GetDirectoryName(filePath);
                        if (directoryName != null)
                        {
                            File.WriteAllText(GetAdditionalFilePath(directoryName, xchgFileInputAction.What), xchgFileInputAction.WhatFileContent);
                        }
                    }
                }

                var changeValAction = action as ChangeValXchgFileInputAction;
                if (changeValAction != null)
                {
                    // The content is added as a single entry, which may hold several lines;
                    // WriteAllLines ends it with a newline.
                    content.Add(changeValAction.Content);
                }
            }

            // Overwrites filePath; an empty action list produces an empty file.
            File.WriteAllLines(filePath, content.ToArray());
        }
    }
}
