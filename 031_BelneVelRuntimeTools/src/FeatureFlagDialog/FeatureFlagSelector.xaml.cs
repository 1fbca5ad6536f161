/*
 * Builds the feature flag dialog. It rejects a null service with ArgumentNullException before
 * loading its XAML, so a bad argument never leaves a half-built window. It then gives the four
 * services and the dialog itself to a new view model, which becomes the data context; the view
 * model gets the dialog so it can act on its own window.
 */
using System;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Controls.DialogBase;
using BelneVel.CoreUtil.FeatureFlags;
using BelneVel.Common.WorkVisual;

namespace BelneVel.RuntimeTools.FeatureFlagDialog
{
    public partial class FeatureFlagSelector : DialogBase
    {
        public FeatureFlagSelector([NotNull] IFeatureFlagManager featureFlagManager,
                                   [NotNull] IDialogManager dialogManager,
                                   [NotNull] ICommonResourceService2 commonResourceService2,
                                   [NotNull] ITheApplication theApplicationService)
        {
            // The NotNull annotations only guide static analysis, so these runtime checks are what
            // enforce the rule.
            if (featureFlagManager == null)
            {
                throw new ArgumentNullException(nameof(featureFlagManager));
            }

            if (dialogManager == null)
            {
                throw new ArgumentNullException(nameof(dialogManager));
            }

            if (commonResourceService2 == null)
            {
                throw new ArgumentNullException(nameof(commonResourceService2));
            }

            if (theApplicationService == null)
            {
                throw new ArgumentNullException(nameof(theApplicationService));
            }

            InitializeComponent();
            // The data context is set after InitializeComponent, so bindings declared in XAML
            // resolve against this view model.
            this.DataContext = new FeatureFlagSelectorViewModel(featureFlagManager, dialogManager, commonResourceService2, theApplicationService, this);
        }
    }
}
