/*
 * Exposes a collision-free path planner's settings and results as property descriptors for a path
 * teach view, and keeps them in sync. The provider holds an "Attempts" property with a segment
 * cache, plus a hidden list of extra properties: "AllSolutions", "ShowAllSolutions" and later
 * "doRestore". Changing Attempts rebuilds the solution choices and refreshes the teach view, while
 * the show-all toggles publish a pipeline refresh. The expert view shows planner buttons and a
 * nested grid; the nested grid's box reads and resets the same provider state, and a
 * teaching-stopped message clears the results without refreshing the view.
 */
using Caliburn.Micro;
using LanviTix.Properties;
using LanviTix.Utils.Disposables;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using GeneralResources = UX.LanviTix.ProcessLayer.Common.General.Properties.Resources;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using SS = UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperPropertyConainerExtensions;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.Providers
{
    [Export(typeof(IPathTeachPropertyProvider)), Export(typeof(ICollisionFreeSnapperProperties))]
    public partial class CollisionFreePropertyProvider : IPathTeachPropertyProvider, ICollisionFreeSnapperProperties, IHandle<TeachingStoppedMessage>
    {
        /// <summary>
        /// Property names are looked up by string in AllProperties, so the constructor, GetInfo,
        /// UpdateSolutions and the result box must all use these same constants.
        /// </summary>
        public static readonly string AllSolutionsPropertyName = "AllSolutions";
        public static readonly string ClearResultsPropertyName = "ClearResults";
        public static readonly string CollisionFreeCategory = Resources.CollisionFreeCatogery;
        public static readonly string DoRestorePropertyName = "doRestore";
        /// <summary>
        /// One shared placeholder instance serves as the only allowed value after a reset, for
        /// Attempts and as the initial choice of AllSolutions.
        /// </summary>
        public static readonly PropertyAllowedValue EmptyAllowedValue = new PropertyAllowedValue(new SnapperSegmentCache(), "Empty Path", Resources.EmptyPath);
        public static readonly string PlannedPathDataPropertyName = "PlannedPathData";
        public static readonly string SegmentCachePropertyName = "SegmentCache";
        public static readonly string ShowAllPropertyName = "ShowAll";
        public static readonly string ShowAllSolutionsPropertyName = "ShowAllSolutions";
        /// <summary>
        /// Set only while Handle resets data, so RefreshTeachView skips notifying the teach view
        /// during that reset.
        /// </summary>
        private bool blockRefresh;

        public UxProperty<bool> ShowAllAttempts { get; } = new UxProperty<bool>(ShowAllPropertyName, false)
        {
            NotifyOnChanges = true
        };
        public UxProperty<SnapperSegmentCache> Attempts { get; private set; } = new UxProperty<SnapperSegmentCache>(SegmentCachePropertyName, null)
        {
            AllowedValues = new List<IAllowedValue>()
            {
                EmptyAllowedValue, 
            },
            NotifyOnChanges = true
        };

        /// <summary>
        /// Holds the AllSolutions and ShowAllSolutions properties, plus doRestore once Restore has
        /// run, and they are found by name rather than through typed fields.
        /// </summary>
        public IList<IProperty> AllProperties { get; } = new List<IProperty>();

        public CollisionFreePropertyProvider()
        {
            // CategoryOrder is shared across instances, so the guard keeps a second construction
            // from adding the same key twice; 102 is the sort position given to this category.
            if (!PathTeachCategory.CategoryOrder.ContainsKey(CollisionFreeCategory))
            {
                PathTeachCategory.CategoryOrder.Add(CollisionFreeCategory, 102);
            }

            // Two handlers are attached to Attempts, so one change both notifies the teach view
            // and rebuilds the AllSolutions choices.
            Attempts.PropertyChanged += RefreshTeachView;
            Attempts.PropertyChanged += UpdateSolutions;
            ShowAllAttempts.PropertyChanged += RefreshPipeline;

            var allSolutions = new UxProperty<SnapperSegmentCache>(AllSolutionsPropertyName, null)
            {
                AllowedValues = new List<IAllowedValue>()
                {
                    EmptyAllowedValue,
                },
                NotifyOnChanges = true
            };
            allSolutions.PropertyChanged += this.RefreshTeachView;
            AllProperties.Add(allSolutions);

            var showAllSolution = new UxProperty<bool>(ShowAllSolutionsPropertyName, false) { NotifyOnChanges = true };
            showAllSolution.PropertyChanged += this.RefreshPipeline;
            AllProperties.Add(showAllSolution);

            // The subscription is what routes TeachingStoppedMessage to Handle for the life of
            // this provider.
            IoC.Get<IEventAggregator>().Subscribe(this);
        }

        public void Reset()
        {
            this.ResetData();
        }

        public void Restore()
        {
            // Sets or adds a doRestore flag of true among AllProperties, then asks the teach view
            // to reread its options so the flag is picked up.
            this.AllProperties.SetOrAddProperty(DoRestorePropertyName, true);

            IoC.Get<IPathRayTeachViewModel>()?.NotifyOptionsChanged();
        }

        public bool DoPlanning { get; set; }

        public void Handle(TeachingStoppedMessage message)
        {
            // The flag brackets ResetData so the property changes it causes do not call
            // NotifyOptionsChanged while teaching is stopping; UpdateSolutions still runs.
            this.blockRefresh = true;
            this.ResetData();
            this.blockRefresh = false;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                // The quick view gets no collision-free properties; an unknown view kind throws
                // instead of returning an empty list.
                case PathTeachViewKind.Quick: return Enumerable.Empty<IPropertyDescriptor>();
                case PathTeachViewKind.Expert: return this.GetExpertProperties();
                default: throw new NotSupportedException(string.Format("{0} was not expected as value of {1}", viewKind, nameof(PathTeachViewKind)));
            }
        }

        public string GetInfo()
        {
            // First cannot fail here because the constructor always adds AllSolutions.
            var allSolutionProperty = AllProperties.First(property => property.Name == AllSolutionsPropertyName);
            var allSolutions = (SnapperSegmentCache)allSolutionProperty.Value;

            if (allSolutions == null)
            {
                return Properties.Resources.CollisionFreeNoData;
            }
            var solution = "";

            // The loop overwrites solution on each pass, so only the last segment with a planned
            // joint list is reported, taken from that list's first joint.
            foreach (var each in allSolutions.SnapperSegments)
            {
                var plannedPathProperty = SS.GetProperty(each, PlannedPathDataPropertyName);
                if (plannedPathProperty is null)
                {
                    continue;
                }

                var joints = plannedPathProperty.Value as System.Collections.Generic.IList<UX.LanviTix.ProcessLayer.kLibModules.Planner.IKLibPlannerJoint>;
                if (joints is null)
                {
                    continue;
                }

                solution = String.Format(UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources.CollisionFreeDebugInfoContent1, joints.First().CostValue)
                    + "\n" + String.Format(UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources.CollisionFreeDebugInfoContent2, joints.First().ElapsedTime)
                    + "\n" + String.Format(UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources.CollisionFreeDebugInfoContent3, joints.First().ResultCode);
            }


            // The header is formatted with the number of AllSolutions choices, which may be null
            // when AllowedValues is null, followed by the details of the last solution or an empty
            // string.
            return String.Format(UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources.CollisionFreeDebugInfoContent, allSolutionProperty.AllowedValues?.Count) + "\n" + solution;
        }

        private void EditPlanner()
        {
            IoC.Get<IKLibPlannerSettingsViewModel>()?.Open(null);
        }

        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            // As an iterator this check runs only when the caller enumerates, so the expert view
            // lists these properties only while the collision-free snapper is active.
            if (TeachProperties.Instance.ActiveSnapper != CollisionFreeSnapperHandler.Name)
            {
                yield break;
            }
            yield return PropertySetup.For<bool>(GeneralResources.EditPlanner).WithCategory(CollisionFreeCategory).UseButton(this.EditPlanner);
            yield return PropertySetup.For<bool>(Resources.CollisionFreeStartPlanner).WithCategory(CollisionFreeCategory).UseButton(this.StartPlanner);
            yield return PropertySetup.For<bool>(Resources.CollisionFreeStartPlanner).WithCategory(CollisionFreeCategory).UseButton(this.StartPlanner);
            // The clear button is read-only while Attempts has no value; that state is read once,
            // at the point of enumeration.
            yield return PropertySetup.For<bool>(ClearResultsPropertyName, () => false).WithDisplayName(Resources.CollisionFreeClearResults).WithCategory(CollisionFreeCategory).SetIsReadOnly(this.Attempts.Value is null).UseButton(this.ResetData).SetIsReadOnly(this.Attempts.Value is null);

            yield return PropertySetup.For<bool>(Resources.CollisionFreeShowDisplay).WithCategory(CollisionFreeCategory).UseButton(() => IoC.Get<IKLibScene>().ShowDisplay());
            // Embeds a nested grid whose box provider hands out result boxes bound to this
            // provider.
            yield return PropertySetup.For<IPropertyBoxProvider>("Box").WithValue(new CollisionFreeResultPropertyBoxProvider(this)).WithCategory(CollisionFreeCategory).UseInnerPropertyGrid();
        }

        /// <summary>
        /// Raised by both show-all toggles, so switching them reruns the pipeline rather than only
        /// redrawing the view.
        /// </summary>
        private void RefreshPipeline(object sender, PropertyChangedEventArgs e)
        {
            IoC.Get<IEventAggregator>()?.Publish(new RefreshPipelineMessage());
        }

        private void RefreshTeachView(object sender, PropertyChangedEventArgs e)
        {
            if (this.blockRefresh)
            {
                return;
            }

            IoC.Get<IPathRayTeachViewModel>()?.NotifyOptionsChanged();
        }

        private void ResetData()
        {
            // The allowed values are rebuilt before the value is cleared, so the change handlers
            // on Attempts see the reset list; UpdateSolutions then empties AllSolutions because
            // the value is null.
            this.Attempts.AllowedValues.Clear();
            this.Attempts.AllowedValues.Add(EmptyAllowedValue);
            this.Attempts.Value = null;
        }

        private void StartPlanner()
        {
            // The flag is set before publishing, so whatever handles the refresh sees that
            // planning was requested.
            this.DoPlanning = true;

            IoC.Get<IEventAggregator>()?.Publish(new RefreshPipelineMessage());
        }

        private void UpdateSolutions(object sender, PropertyChangedEventArgs e)
        {
            var allSolutionProperty = AllProperties.First(x => x.Name == AllSolutionsPropertyName);

            // AllSolutions gets no placeholder back, so when Attempts is null or has no children
            // its list stays empty and its value becomes null.
            allSolutionProperty.AllowedValues.Clear();


            var snapperCaches = (SnapperSegmentCache)this.Attempts.Value;
            if (snapperCaches?.SnapperSegmentCacheChildren != null)
                foreach (var each in snapperCaches.SnapperSegmentCacheChildren)
                {
                    // The count is read before each add, so with three children the names are
                    // "Solution 0" to "Solution 2" while the display texts are formatted with 1 to
                    // 3.
                    allSolutionProperty.AllowedValues.Add(
                        new PropertyAllowedValue(each, string.Format("Solution {0}", allSolutionProperty.AllowedValues.Count),
                            string.Format(Resources.CollisionFreeSolution, allSolutionProperty.AllowedValues.Count + 1)));
                }

            // Choosing the last entry selects the most recently listed solution, and setting it
            // also triggers RefreshTeachView through the handler on AllSolutions.
            allSolutionProperty.Value = allSolutionProperty.AllowedValues?.LastOrDefault()?.Value;
        }

    }

    /// <summary>
    /// Builds the result section of the nested grid from the provider's live properties, and reads
    /// them again on each enumeration of GetProperties.
    /// </summary>
    class CollisionFreeResultPropertyBox : Disposable, IPropertyBox
    {

        public event EventHandler PropertyCollectionChanged;

        private CollisionFreePropertyProvider collisionFreePropertyProvider;
        public CollisionFreeResultPropertyBox(CollisionFreePropertyProvider collisionFreePropertyProvider)
        {
            this.collisionFreePropertyProvider = collisionFreePropertyProvider;
        }
        public static readonly string ClearAttempts = "ClearAttempts";
        public static readonly string CollisionFreeResultsCategory = Resources.CollisionFreeResultsCategory;
        public static readonly string SolutionInfo = "SolutionInfo";

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {


            // The result rows, including this one, are locked read-only while Attempts has no
            // value, based on the state when the list is enumerated.
            yield return PropertySetup.For(this.collisionFreePropertyProvider.Attempts).WithDisplayName(Resources.CollisionFreeAttempts)
                                     .WithCategory(CollisionFreeResultsCategory).SetIsReadOnly(this.collisionFreePropertyProvider.Attempts.Value is null);

            yield return PropertySetup.For(this.collisionFreePropertyProvider.ShowAllAttempts).WithDisplayName(Resources.CollisionFreeShowAllAttempts)
                                     .WithCategory(CollisionFreeResultsCategory).SetIsReadOnly(this.collisionFreePropertyProvider.Attempts.Value is null);

            // The clear-attempts button repeats ResetData's steps inline: the placeholder becomes
            // the only choice and then the value is cleared, which triggers the same handlers.
            yield return PropertySetup.For<bool>(ClearAttempts, () => false).WithDisplayName(Resources.CollisionFreeClearAttempts)
                                     .WithCategory(CollisionFreeResultsCategory).SetIsReadOnly(this.collisionFreePropertyProvider.Attempts.Value is null).UseButton(() =>
                                     {
                                         this.collisionFreePropertyProvider.Attempts.AllowedValues.Clear();
                                         this.collisionFreePropertyProvider.Attempts.AllowedValues.Add(CollisionFreePropertyProvider.EmptyAllowedValue);
                                         this.collisionFreePropertyProvider.Attempts.Value = null;
                                     }).SetIsReadOnly(this.collisionFreePropertyProvider.Attempts.Value is null);

            yield return PropertySetup.For(
                         this.collisionFreePropertyProvider.AllProperties.First(
                            property => property.Name == CollisionFreePropertyProvider.AllSolutionsPropertyName)).WithDisplayName(Resources.CollisionFreeSolutions)
                                     .WithCategory(CollisionFreeResultsCategory).SetIsReadOnly(this.collisionFreePropertyProvider.Attempts.Value is null);

            yield return PropertySetup.For(
                         this.collisionFreePropertyProvider.AllProperties.First(
                            property => property.Name == CollisionFreePropertyProvider.ShowAllSolutionsPropertyName)).WithDisplayName(Resources.CollisionFreeShowAllSolutions)
                                     .WithCategory(CollisionFreeResultsCategory).SetIsReadOnly(this.collisionFreePropertyProvider.Attempts.Value is null);


            // GetInfo is called here when this item is enumerated, so the text is a snapshot that
            // changes only when the grid asks for properties again.
            yield return PropertySetup.For(SolutionInfo, this.collisionFreePropertyProvider.GetInfo()).WithDisplayName(Resources.CollisionFreeDebugInfo).WithCategory(CollisionFreeResultsCategory)
                                     .UseMultiLineTextBox().SetIsReadOnly(this.collisionFreePropertyProvider.Attempts.Value is null);
        }

        protected override void DisposeUnmanagedResources()
        {
            // Dropping the reference on disposal releases the link to the shared provider from
            // this box.
            this.collisionFreePropertyProvider = null;
        }
    }

    /// <summary>
    /// Each GetProperties call creates a fresh result box over the same provider, so the boxes
    /// share all state through it.
    /// </summary>
    class CollisionFreeResultPropertyBoxProvider : IPropertyBoxProvider
    {
        private readonly CollisionFreePropertyProvider collisionFreePropertyProvider;

        public CollisionFreeResultPropertyBoxProvider(CollisionFreePropertyProvider collisionFreePropertyProvider)
        {
            this.collisionFreePropertyProvider = collisionFreePropertyProvider;
        }

        public IPropertyBox GetProperties()
        {
            return new CollisionFreeResultPropertyBox(this.collisionFreePropertyProvider);
        }
    }
}
