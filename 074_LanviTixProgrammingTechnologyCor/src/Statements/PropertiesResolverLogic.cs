using System.Collections.Generic;
using System.Linq;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ParameterAttributes;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// Contains methods to determine and generate <see cref="IPropertyDescriptor"/> for inline form parameters.
    /// </summary>
    public static class PropertiesResolverLogic
    {
        /// <summary>
        /// Resolves and returns the visualisation elements from the parameters
        /// </summary>
        /// <param name="parameters">The parameters for determination</param>
        /// <returns>Returns the parameters of the inline form</returns>
        internal static IEnumerable<IPropertyDescriptor> ResolveProperties(IEnumerable<ICommandParameter> parameters)
        {
            return ResolveProperties(parameters, p => false);
        }

        /// <summary>
        /// Resolves and returns the visualisation elements from the parameters
        /// </summary>
        /// <param name="parameters">The parameters for determination</param>
        /// <param name="ignore">A delegate which returns a value determining if a parameter should be ignored.</param>
        /// <returns>Returns the parameters of the inline form</returns>
        internal static IEnumerable<IPropertyDescriptor> ResolveProperties(IEnumerable<ICommandParameter> parameters, System.Predicate<ICommandParameter> ignore)
        {
            foreach (ICommandParameter p in parameters.Where(p => !ignore(p)))
            {
                // Tool, base, point and frame parameters are left out here; the name check ignores
                // case.
                if (SpecialMotionParameters.Contains(p.Name))
                {
                    continue;
                }

                // check if parameter has group information
                if (p.IsGroupParameter())
                {
                    // Note the crossing: the parameter's group becomes the category and its
                    // category becomes the group.
                    string category = p.GetCategory(() => null);
                    string groupName = p.GetGroup(() => null);
                    // Group parameters become a nested property grid whose provider applies the
                    // same ignore filter to its children.
                    yield return PropertySetup.For<IPropertyBoxProvider>(p.Name)
                                 .WithValue(new InlineFormGroupPropertyBoxProvider(p) { Ignore = ignore })
                                 .WithCategory(groupName)
                                 .WithGroup(category)
                                 .SetGroupActions(ComputeGroupActions(p))
                                 .SetCategoryActions(ComputeCategoryActions(p))
                                 .SetVisibility(IsGroupVisible(p))
                                 .UseInnerPropertyGrid();
                }
                else
                {
                    yield return new InlineFormPropertyDescriptor(p);
                }
            }
        }

        /// <summary>
        /// One shared context per parameter is captured by every action's callback, and the
        /// callbacks run only when an action is invoked.
        /// </summary>
        public static IEnumerable<PropertyGridAction> ToPropertyGridAction(IEnumerable<ISharedAction> groupActions,
                                                                           ICommandParameter parameter)
        {
            ActionContext context = new ActionContext(parameter);
            foreach (ISharedAction action in groupActions)
            {
                yield return new PropertyGridAction(action.Identifier, action.Name, () => action.Action(context),
                                                    action.Icon);
            }
        }

        /// <summary>
        /// Computes the group actions for the group of the parameter.
        /// </summary>
        /// <param name="parameter">The parameter representing the group.</param>
        /// <returns>Returns the computed group actions.</returns>
        public static IEnumerable<PropertyGridAction> ComputeCategoryActions(ICommandParameter parameter)
        {
            // Category actions of the grid are taken from the parameter's group actions, matching
            // the crossing above.
            IEnumerable<ISharedAction> groupActions = parameter.GetGroupActions();
            return ToPropertyGridAction(groupActions, parameter);
        }

        /// <summary>
        /// Computes the group actions for the group of the parameter.
        /// </summary>
        /// <param name="parameter">The parameter representing the group.</param>
        /// <returns>Returns the computed group actions.</returns>
        public static IEnumerable<PropertyGridAction> ComputeGroupActions(ICommandParameter parameter)
        {
            // Group actions of the grid are taken from the parameter's category actions.
            IEnumerable<ISharedAction> groupActions = parameter.GetCategoryActions();
            return ToPropertyGridAction(groupActions, parameter);
        }

        /// <summary>
        /// Gets a value indicating whether the group is visible.
        /// </summary>
        /// <param name="parameter">The parameter representing the group.</param>
        /// <returns>Returns <c>true</c> if the group should be visible; <c>false</c> otherwise.</returns>
        public static bool IsGroupVisible(ICommandParameter parameter)
        {
            IGroupDisplayBehaviour displayBehaviour = parameter.GetGroupDisplayBehaviour();
            if (displayBehaviour == null)
            {
                // A parameter with no display behaviour is shown.
                return true;
            }

            return displayBehaviour.DisplayMode != DisplayModes.Hidden;
        }

        /// <summary>
        /// Case-insensitive set, so "toolname" and "ToolName" are both skipped.
        /// </summary>
        public static ICollection<string> SpecialMotionParameters { get; } = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
        {
            "ToolName",
            "ToolIndex",
            "BaseName",
            "BaseIndex",
            "IsExternalTcp",
            "Point",
            "PointName",
            "HelpPoint",
            "HelpPointName",
            "IsGlobal"
        };
    }
}
