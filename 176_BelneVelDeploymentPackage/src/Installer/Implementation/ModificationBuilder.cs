using System;
using System.Collections.Generic;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil;
using System.Linq;
using BelneVel.DeploymentPackage.OptionPackage;
namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    /// <summary>
    /// Static class to create modifications
    /// </summary>
    public static class ModificationBuilder
    {
        /// <summary>
        /// Maps the category names to the corresponding execution sequence number
        /// </summary>
        private static readonly Dictionary<string, int> KnownCategorySequenceOrder = new Dictionary<string, int>
        {
            { "Global", 1000 },
            { "UnknownCategory", 9999 },
        };

        /// <summary>
        /// Adds modifications from the list of install actions to the tree modification structure
        /// </summary>
        /// <param name="action">This action creates or adds modifications</param>
        /// <param name="modifications">Tree structure that represent the modification</param>
        /// <param name="isTopmost">is true if the current action is the first component instalted by the whole package</param>
        public static void AddModification(InstallAction action, IList<ModificationBase> modifications, bool isTopmost)
        {
            // Actions whose modification type is the default value contribute nothing to the tree
            // and are skipped.
            if (action.Modification == default(ModificationType))
            {
                return;
            }

            // A critical-parameter copy action can yield several elements, one per changed
            // parameter, so each is placed separately.
            foreach (ModificationElement modification in CreateElement(action))
            {
                modification.IsTopmost = isTopmost;

                modification.Sequence = action.Sequence;

                // A fresh "Root" wrapper around the caller's list means categories created below
                // are added straight into that list.
                var rootCategory = new ModificationCategory("Root") { Children = modifications };

                // The sub-category wins over the element type when both are set; a path such as
                // "A\B" nests the element two levels deep.
                string path = string.IsNullOrEmpty(action.ElementInfo.Manifest.SubCategory) ? action.ElementInfo.Manifest.ElementType : action.ElementInfo.Manifest.SubCategory;
                AddModification(modification, rootCategory, path);
            }
        }

        /// <summary>
        /// Adds modifications from the list of install actions to the tree modification structure
        /// </summary>
        /// <param name="action">This action creates or adds modifications</param>
        /// <param name="modifications">Modification structure that will get modified by the action</param>
        public static void AddModification(InstallAction action, IList<ModificationBase> modifications)
        {
            // Elements added through this overload are never marked as topmost.
            AddModification(action, modifications, false);
        }

        /// <summary>
        /// Adds a modification to specified category.
        /// If category does not exist it is automatically created.
        /// </summary>
        /// <param name="element">The modification element.</param>
        /// <param name="root">Modification structure that will get modified by the action.</param>
        /// <param name="path">The path to where the it should go.</param>
        public static void AddModification(ModificationElement element, ModificationCategory root, string path)
        {
            var category = GetOrCreateCategory(root, path);
            category.Children.Add(element);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="name">The file path or name value.</param>
        /// <param name="type">The type.</param>
        /// <param name="requiredRight">The required right.</param>
        /// <returns></returns>
        public static ModificationElement CreateElement(string name, ModificationType type, string requiredRight)
        {
            return new ModificationElement { Name = name, Type = type, RequiredRight = requiredRight };
        }

        /// <summary>
        /// Creates the element with a custom resource key.
        /// </summary>
        /// <param name="name">The file path or name value.</param>
        /// <param name="customModifiedElementAction">Custom modified element action.</param>
        /// <returns></returns>
        public static ModificationElement CreateElementWithModifiedResourceKey(string name, ICustomModifiedElementAction customModifiedElementAction)
        {
            return new ModificationElement
            {
                Name = name,
                Type = customModifiedElementAction.InstallAction.Modification,
                RequiredRight = customModifiedElementAction.InstallAction.RequiredRight,
                ResourceKey = customModifiedElementAction.ResourceKey
            };
        }

        /// <summary>
        /// Created the element filled with the values from the InstallAction.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        private static IEnumerable<ModificationElement> CreateElement(InstallAction action)
        {
            string name;

            // The name is taken from the first non-empty of ActionParameter, Action, PostAction
            // and PreAction, in that order, falling back to an empty string.
            if (!string.IsNullOrEmpty(action.ElementInfo.Manifest.ActionParameter))
            {
                name = action.ElementInfo.Manifest.ActionParameter;
            }
            else if (!string.IsNullOrEmpty(action.ElementInfo.Manifest.Action))
            {
                name = action.ElementInfo.Manifest.Action;
            }
            else if (!string.IsNullOrEmpty(action.ElementInfo.Manifest.PostAction))
            {
                name = action.ElementInfo.Manifest.PostAction;
            }
            else if (!string.IsNullOrEmpty(action.ElementInfo.Manifest.PreAction))
            {
                name = action.ElementInfo.Manifest.PreAction;
            }
            else
            {
                name = string.Empty;
            }

            // For critical-parameter copies the computed name is not used; each changed parameter
            // name becomes its own element with an empty resource key.
            if (action is CriticalParametersCopyAction criticalAction)
            {
                foreach (var cp in criticalAction.ChangedCriticalParameters)
                {
                    yield return new ModificationElement
                    {
                        Name = cp,
                        Type = action.Modification,
                        RequiredRight = action.RequiredRight,
                        ResourceKey = string.Empty
                    };
                }
            }
            else
            {
                // A custom resource key is applied only when the action implements
                // ICustomModifiedElementAction and supplies a non-empty key.
                if (!string.IsNullOrEmpty((action as ICustomModifiedElementAction)?.ResourceKey))
                {
                    yield return CreateElementWithModifiedResourceKey(name, (ICustomModifiedElementAction)action);
                }
                else
                {
                    yield return CreateElement(name, action.Modification, action.RequiredRight);
                }
            }
        }

        /// <summary>
        /// Gets or creates a category in the modification structure.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="path">The path.</param>
        /// <returns>Category on the path</returns>
        public static ModificationCategory GetOrCreateCategory(ModificationCategory root, string path)
        {
            // A null or empty path throws. A path made only of backslashes splits into no parts
            // and fails at the first index instead.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path");
            }

            // Empty segments are dropped, so "\A\\B\" resolves the same as "A\B".
            string[] paths = path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            // Category names are matched ignoring case, so "global" reuses an existing "Global"
            // category.
            ModificationCategory nextCategory = root.GetCategories().FirstOrDefault(mc => mc.Name.Equals(paths[0], StringComparison.OrdinalIgnoreCase));
            if (nextCategory == null)
            {
                nextCategory = new ModificationCategory(paths[0]);

                // New categories take their sequence from the known table: "Global" gets 1000 and
                // every other name gets 9999.
                nextCategory.Sequence = GetKnownCategorySequence(nextCategory.Name);

                root.Children.Add(nextCategory);
            }

            if (paths.Length == 1)
            {
                return nextCategory;
            }

            // The remaining segments are rejoined and resolved recursively below the category just
            // found or created.
            string remainingPath = string.Join(@"\", paths, 1, paths.Length - 1);
            nextCategory = GetOrCreateCategory(nextCategory, remainingPath);

            return nextCategory;
        }

        /// <summary>
        /// Get the sequence number of a given category manned in the KnownCategorySequenceOrder dictionary.
        /// </summary>
        /// <param name="categoryName"></param>
        /// <returns></returns>
        private static int GetKnownCategorySequence(string categoryName)
        {
            // Lookup is case-sensitive here, unlike the category match, so a category created as
            // "global" gets 9999.
            if (KnownCategorySequenceOrder.ContainsKey(categoryName))
            {
                return KnownCategorySequenceOrder[categoryName];
            }

            // category is unknown, add it to the "UnknownCategory"
            return KnownCategorySequenceOrder["UnknownCategory"];
        }
    }
}
