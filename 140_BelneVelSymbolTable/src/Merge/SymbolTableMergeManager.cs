/*
 * Compares the resource lists of two device controllers and copies text descriptions from source
 * to target. CreateResourcesViewModels pairs each target list with a source list by name suffix
 * and classifies each pair as added, deleted, changed or unchanged. It then appends one extra row
 * for the digital IO count. CopySelectedResourcesToTarget later takes the rows the user selected
 * and, inside one OsTrans per row, replaces the target list's and each element's descriptions with
 * the source's. ICommonResourceService2 supplies the display texts.
 */
using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.Merge;
using BelneVel.SymbolTable.Interfaces;
using BelneVel.SymbolTable.Resources;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.SymbolTable.Merge
{
  using Syritia.Components;
  using Syritia.ObjectStore.DomainObjects;

  public class SymbolTableMergeManager : ISymbolTableMergeManager
  {
    private readonly ICommonResourceService2 commonResourceService;

    public SymbolTableMergeManager([NotNull] ICommonResourceService2 commonResourceService)
    {
      if (commonResourceService == null)
      {
        throw new ArgumentNullException("commonResourceService");
      }
      this.commonResourceService = commonResourceService;
    }

    public void CopySelectedResourcesToTarget(IEnumerable<ResourcesViewModel> resourcesViewModels)
    {
      // Only selected rows with a target list are copied; rows with a null target, which are
      // marked Added, are skipped.
      IEnumerable<ResourcesViewModel> selectedResources = resourcesViewModels.Where(x => x.SourceSelected && x.TargetResource != null);

      foreach (ResourcesViewModel viewModel in selectedResources)
      {
        // Each row's edits run inside their own OsTrans on the target resource, and EndUpdate is
        // called before disposal.
        using (OsTrans tracking = new OsTrans(viewModel.TargetResource))
        {
          // Clearing before adding makes the target texts a copy of the source texts rather than a
          // union of both.
          viewModel.TargetResource.Descriptions.Clear();
          foreach (var description in viewModel.SourceResource.Descriptions)
          {
            viewModel.TargetResource.Descriptions.Add(description);
          }

          IDomainObjectList<IResourceListElement> sourceElements = viewModel.SourceResource.Items;
          IDomainObjectList<IResourceListElement> targetElements = viewModel.TargetResource.Items;

          // Elements are paired by index. With 10 source and 8 target elements, only the first 8
          // get copied texts and the others are left as they were.
          for (int i = 0; i < Math.Min(sourceElements.Count, targetElements.Count); i++)
          {
            IDomainObjectList<ILanguageText> sourceDescriptions = sourceElements[i].Descriptions;

            IDomainObjectList<ILanguageText> targetDescriptions = targetElements[i].Descriptions;

            targetDescriptions.Clear();
            foreach (var description in sourceDescriptions)
            {
              targetDescriptions.Add(description);
            }
          }

          tracking.EndUpdate();
        }
      }
    }

    /// <summary>
    /// Length of the prefix, 13 characters, that is cut from a target text's name before it is
    /// looked up by name in the source texts.
    /// </summary>
    private static readonly int DescriptionsLength = "Descriptions#".Length;

    /// <summary>
    /// Length of the prefix, 10 characters, cut from a target list name to get the suffix that a
    /// matching source list name must end with.
    /// </summary>
    private static readonly int ResourcesLength = "Resources#".Length;

    public IList<ResourcesViewModel> CreateResourcesViewModels(IDeviceController sourceController, IDeviceController targetController)
    {
      List<ResourcesViewModel> viewModels = new List<ResourcesViewModel>();

      var targetResources = targetController.Resources;

      // Works on a copy, so matched source lists can be removed and are never paired twice.
      var sourceResources = sourceController.Resources.ToList();
      // With 3 target and 5 source lists the loop runs 5 times: 3 rows for the target lists, then
      // 2 rows that take whatever source lists are still unmatched.
      int resourceListsCount = Math.Max(sourceResources.Count, targetResources.Count);

      for (int i = 0; i < resourceListsCount; i++)
      {
        IResourceListDescription targetResource = ((i < targetResources.Count) ? targetResources[i] : null);
        // A target named Resources#X is matched to the first source list whose name ends with X.
        // Once the target lists run out, the first remaining source list is taken.
        IResourceListDescription sourceResource = targetResource != null ? sourceResources.FirstOrDefault(res => res.Name.EndsWith(targetResource.Name.Remove(0, ResourcesLength))) : sourceResources.FirstOrDefault();

        var viewModel = new ResourcesViewModel
          {
            TargetDisplayName = GetDisplayName(targetController, targetResource),
            SourceDisplayName = GetDisplayName(sourceController, sourceResource),
            
            SourceResource = sourceResource,
            TargetResource = targetResource
          };

        viewModels.Add(viewModel);

        // Removing the match keeps it from being paired again.
        sourceResources.Remove(sourceResource);

        // One-sided rows are listed but cannot be merged: a missing target gives Added, and a
        // missing source gives Deleted.
        if (targetResource == null || sourceResource == null)
        {
          viewModel.MergeAction = targetResource == null ? MergeAction.Added : MergeAction.Deleted;
          viewModel.MergeAllowed = false;
          continue;
        }
        var sourceElements = sourceResource.Items;
        var targetElements = targetResource.Items;

        var sourceCount = sourceElements.Count;
        var targetCount = targetElements.Count;

        // A different element count marks the row Changed with a hint and skips the text
        // comparison.
        if (targetCount != sourceCount)
        {
          viewModel.MergeAction = MergeAction.Changed;
          viewModel.SourceHint = string.Format(LocalResources.HintCountDiffers, viewModel.TargetDisplayName);
          continue;
        }

        // The counts are equal here, so this is simply the shared element count.
        var count = Math.Min(sourceCount, targetCount);

        var sourceElementsList = sourceElements.ToList();
        var tarketElementsList = targetElements.ToList();

        // Elements are compared by index, and the first differing element is enough to mark the
        // row Changed.
        for (int j = 0; j < count; j++)
        {
          var sourceDescriptions = sourceElementsList[j].Descriptions;

          if (AreDescriptionsDifferent(tarketElementsList[j].Descriptions, sourceDescriptions))
          {
            viewModel.MergeAction = MergeAction.Changed;
            break;
          }
        }

        // The list's own descriptions are checked as well. If an element already differed, the row
        // stays Changed whichever way this check goes.
        if (AreDescriptionsDifferent(targetResource.Descriptions, sourceResource.Descriptions))
        {
          viewModel.MergeAction = MergeAction.Changed;
          continue;
        }

        // Distinct language keys across all elements are counted case-insensitively, so keys en,
        // EN and de count as 2. Equal texts with a different set of languages still end as
        // Changed; otherwise the action keeps the value the row was created with.
        var targetDescriptionsCount = targetElements.SelectMany(x => x.Descriptions.Select(d => d.LanguageKey.ToLowerInvariant())).Distinct().Count();
        var sourceDescriptionsCount = sourceElements.SelectMany(x => x.Descriptions.Select(d => d.LanguageKey.ToLowerInvariant())).Distinct().Count();

        if (targetDescriptionsCount != sourceDescriptionsCount)
        {
          viewModel.MergeAction = MergeAction.Changed;
        }
      }

      // Reads MaxCount from the list whose name ends with the DigitalIOs name on each side; First
      // throws if either controller has no such list.
      int sourceMaxCount = sourceController.Resources.First(resource => resource.Name.EndsWith(PredefinedResourceList.DigitalIOs.ToString("G"))).MaxCount;
      int targetMaxCount = targetController.Resources.First(resource => resource.Name.EndsWith(PredefinedResourceList.DigitalIOs.ToString("G"))).MaxCount;

      // This row only informs: with MergeAllowed false it is neither counted in the preview nor
      // selected by SelectSource or SelectTarget.
      var numberOfIoModel = new ResourcesViewModel
        {
          TargetDisplayName = commonResourceService.GetString("NrOfDigitalIOs"),
          TargetDetails = string.Format("{0}", targetMaxCount),
          SourceDisplayName = commonResourceService.GetString("NrOfDigitalIOs"),
          SourceDetails =string.Format("{0}", sourceMaxCount),
          SourceHint = GetIoCountText(targetMaxCount, sourceMaxCount),
          IoCountDifferent = targetMaxCount != sourceMaxCount,
          MergeAction = targetMaxCount == sourceMaxCount ? MergeAction.Unchanged : MergeAction.Changed,
          MergeAllowed = false
        };

      viewModels.Add(numberOfIoModel);

      return viewModels;
    }

    /// <summary>
    /// Texts differ when their counts differ, or when a target text, with its prefix removed, has
    /// no source text of that name or a different Text. For example, target Descriptions#en is
    /// looked up as en in the source texts.
    /// </summary>
    private static bool AreDescriptionsDifferent(IDomainObjectList<ILanguageText> targetTexts, IDomainObjectList<ILanguageText> sourceTexts)
    {
      if (targetTexts.Count != sourceTexts.Count)
      {
        return true;
      }

      foreach (var targetText in targetTexts)
      {
        var objectName = targetText.Name.Remove(0, DescriptionsLength);
        if (!sourceTexts.Contains(objectName) || sourceTexts[objectName].Text != targetText.Text)
        {
          return true;
        }
      }

      return false;
    }

    private string GetDisplayName(IDeviceController deviceController, IResourceListDescription resourceListDescription)
    {
      if (resourceListDescription == null)
      {
        return LocalResources.NotAvailable;
      }

      // Tries a controller-type-specific key first. If the service returns the key itself, that
      // counts as no entry and the list's DisplayName is looked up instead. An empty value is
      // returned as it is.
      string key = "SymbolTable." + deviceController.ControllerType + "." + resourceListDescription.DisplayName;
      var value = commonResourceService.GetString(key);
      if (!string.IsNullOrEmpty(value) && value.Equals(key))
      {
        return commonResourceService.GetString(resourceListDescription.DisplayName);
      }
      return value;
    }

    /// <summary>
    /// If the target is below the source, both the warning and the how-to text are returned; if
    /// they are equal, an empty string hides the hint; if the target is above, only the how-to text
    /// is returned. For example, target 16 and source 32 give both lines.
    /// </summary>
    private string GetIoCountText(int targetIoCount, int sourceIoCount)
    {
      string howToChangeIoCount = string.Format(LocalResources.HowToChangeIoCount, commonResourceService.GetString("BelneVel.SetControllerOptions"));

      if (targetIoCount < sourceIoCount)            
      {
        return LocalResources.HintIoCountDiffers + Environment.NewLine + howToChangeIoCount; 
      }

      if (targetIoCount == sourceIoCount)
      {
        return string.Empty;
      }

      return howToChangeIoCount;
    }

  }
}
