/*
 * Registry of soft key bar sets keyed by set ID, and of the sites where bars are shown. A set can
 * take a resource accessor for text lookup, which may be null. A view-attached set also takes a
 * default bar ID, which may be null, and a click handler. Sites are found by bar view name, by bar
 * or by mapped view.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;

namespace BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar
{
    public interface ISoftkeyBarProvider
    {
        ISoftkeyBarSet CreateSoftkeyBarSet(String setID, [CanBeNull] IResourceAccessor resolver);
        ISoftkeyBarSet GetSoftkeyBarSet(String setID);
        Boolean ContainsSoftkeyBarSet(String setID);
        void RemoveSoftkeyBarSet(String setID);

        ISoftkeyBarSet CreateViewAttachedSoftkeyBarSet(IView view, [CanBeNull] IResourceAccessor resolver,
          [CanBeNull] String defaultBarId, EventHandler<SoftkeyClickedEventArgs> softkeyClicked);

        IEnumerable<ISoftkeyBarSet> SoftkeyBarSets { get; }

        ISoftkeyBarSite GetSite(String softkeyBarViewName);
        ISoftkeyBarSite GetSite(ISoftkeyBar bar);
        ISoftkeyBarSite GetSiteForView(IView mappedView);

        IEnumerable<ISoftkeyBarSite> Sites { get; }

    }
}
