using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Programming.PropertyEditor.ViewModels;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.PropertyEditor
{
    /// <summary>
    /// Hijacks the object editor and replaces the TCP editor for selected robots.
    /// This detection is based entirely on naming conventions and must be revised on future releases of VC.
    /// </summary>
    [Export(typeof(IPlugin))]
    public class ComponentEditorBehaviorInterceptor : IPlugin
    {
        /// <summary>
        /// Keeps what is needed to restore a tab page after its children were replaced.
        /// </summary>
        private class HijackedTab
        {
            public HijackedTab(TabPage tabPage, List<LayoutElement> originalChildren, ControlDescription propertyGridControlDescription)
            {
                TabPage = tabPage;
                OriginalChildren = originalChildren;
                PropertyGridControlDescription = propertyGridControlDescription;
            }

            public TabPage TabPage { get; }

            public List<LayoutElement> OriginalChildren { get; }

            public ControlDescription PropertyGridControlDescription { get; }
        }

        private readonly IDefaultPropertyEditor propertyEditor;
        private readonly LandaliaPropertyEditorViewModel landaliaPropertyEditorViewModel;

        // stores all hijacked tabs 
        private readonly List<HijackedTab> hijackedTabs;

        /// <summary>
        /// Initializes a new instance of <see cref="ComponentEditorBehaviorInterceptor"/>.
        /// </summary>
        [ImportingConstructor]
        public ComponentEditorBehaviorInterceptor(
            [Import] IDefaultPropertyEditor propertyEditor,
            [Import] LandaliaPropertyEditorViewModel landaliaPropertyEditorViewModel)
        {
            this.propertyEditor = propertyEditor;
            this.landaliaPropertyEditorViewModel = landaliaPropertyEditorViewModel;
            hijackedTabs = new List<HijackedTab>();
        }

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        public void Initialize()
        {
            propertyEditor.PropertyChanged += OnPropertyEditorPropertyChanged;
        }

        /// <summary>
        /// Exits the plugin.
        /// </summary>
        public void Exit()
        {
            propertyEditor.PropertyChanged -= OnPropertyEditorPropertyChanged;
        }

        /// <summary>
        /// Yields pages only for a legacy layout with exactly one row, one column and one tab
        /// control; any other shape yields nothing, so the tabs are left unchanged.
        /// </summary>
        private static IEnumerable<TabPage> GetPropertyGridTabs(PropertyLayout propertyLayout)
        {
            if (!propertyLayout.UseLegacyTabs)
            {
                // We can only handle the legacy tabs, because they are separate tab pages.
                yield break;
            }

            // There might be more controls, visible for example from a library ... shit!
            if (propertyLayout.Elements.Count != 1)
            {
                yield break;
            }

            var row = propertyLayout.Elements[0] as Row;
            if (row != null)
            {
                // There might be more controls, visible for example from a library ... shit!
                if (row.Columns.Count != 1)
                {
                    yield break;
                }

                var column = row.Columns[0];
                if (column != null)
                {
                    // There might be more controls, visible for example from a library ... shit!
                    if (column.Tabs.Count != 1)
                    {
                        yield break;
                    }

                    var tab = column.Tabs[0];
                    if (tab != null)
                    {
                        if (tab.TabPages.Count <= 0)
                        {
                            yield break;
                        }

                        foreach (TabPage tabPage in tab.TabPages)
                        {
                            yield return tabPage;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the behavior only when every control that targets a behavior targets the same
        /// one; a page with two different behaviors returns null.
        /// </summary>
        private static IBehavior GetSingleBehavior(TabPage page)
        {
            IBehavior foundBehavior = null;

            foreach (var control in page.Controls)
            {
                // We can only handle behaviors, we might get into other properties of VC!
                var behavior = control.TargetProperty?.Container as IBehavior;
                if (behavior != null)
                {
                    if (foundBehavior != null && behavior != foundBehavior)
                    {
                        // We have already a behavior, but this one is different, so we can't handle this page of the TCP tab!
                        return null;
                    }

                    foundBehavior = behavior;
                }
            }

            return foundBehavior;
        }

        // This might be the case for a properties page for a robot.
        private static IBehavior GetControllerBehavior(TabPage page)
        {
            // Pages without a "Controller::" property are not treated as robot pages. Otherwise
            // the first component whose robot has a controller supplies the behavior.
            if (!page.Controls.Any(c => c.TargetProperty?.Name != null && c.TargetProperty.Name.StartsWith("Controller::")))
            {
                return null;
            }

            return page.Controls.Select(c =>
                (c.TargetProperty?.Container as ISimComponent)?.GetRobot()?.RobotController).FirstOrDefault(behavior => behavior != null);
        }

        /// <summary>
        /// Restores the original children after the replacement grid's view model is cleared and
        /// detached.
        /// </summary>
        private static void ClearHijackedTab(HijackedTab hijackedTab)
        {
            (hijackedTab.PropertyGridControlDescription.ControlViewModel as SelectedObjectsViewModel)?.Clear();
            hijackedTab.TabPage.Children.Clear();
            hijackedTab.PropertyGridControlDescription.ControlViewModel = null;
            hijackedTab.TabPage.Children.AddRange(hijackedTab.OriginalChildren);
        }

        private void OnPropertyEditorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(propertyEditor.Layout))
            {
                return;
            }

            // Earlier replacements are undone first, so each layout change starts from the
            // original tab contents and no page is replaced twice.
            ClearLastHijackedTabs();

            PropertyLayout propertyLayout = propertyEditor.Layout;
            if (propertyLayout == null)
            {
                return;
            }

            foreach (TabPage page in GetPropertyGridTabs(propertyLayout))
            {
                // Get the behavior for a page. Unfortunately, we have to use the previous editor for this page. There is no other way to get it for a robot.
                // Just using this properties layout does not work, because it does not work for a set of objects, or for empty properties layouts and v.v. 

                // any object editor shows all properties of one behavior. If this is not the case, then we can't handle it. We only can handle this for one single behavior.
                var behavior = GetSingleBehavior(page);

                // Falls back to the robot controller when the page holds no single behavior.
                if (behavior == null)
                {
                    // We might have found a different (no program editor one) behavior type. Let's check if this behavior is a robot control component.
                    behavior = GetControllerBehavior(page);
                }

                // We might have found a different (no program editor one) behavior type. 
                // if this is a known this is OK, otherwise the additional control can not be created and the properties view breaks
                if (behavior != null && landaliaPropertyEditorViewModel.CanHandle(behavior))
                {
                    // Create the other control for those behaviors
                    ControlDescription otherPropertiesGrid = landaliaPropertyEditorViewModel.CreatePropertyGridAsControlDescription(new INamed[] { behavior });
                    
                    // The original children are copied before they are cleared, so
                    // ClearHijackedTab can put them back.
                    HijackedTab hijackedTab = new HijackedTab(page, page.Children.ToList(), otherPropertiesGrid);
                    
                    // Clear all children, including the not needed one property grid
                    hijackedTab.TabPage.Children.Clear();

                    // Replace all children with just one child: the other control!
                    hijackedTab.TabPage.Children.Add(otherPropertiesGrid);
                    hijackedTabs.Add(hijackedTab);
                }
            }
        }

        private void ClearLastHijackedTabs()
        {
            foreach (HijackedTab hijackedTab in hijackedTabs)
            {
                ClearHijackedTab(hijackedTab);
            }

            hijackedTabs.Clear();
        }
    }
}
