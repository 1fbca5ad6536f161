/*
 * Searchable list entry for a kinematic machine reference, shown with the reference's display name
 * and icon, with a child collection that starts empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using JetBrains.Annotations;

using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class SearchableMachineItemAdapter : SearchableListItemAdapter
  {
    public ICollection<SearchableListItemAdapter> Children { get; } = new List<SearchableListItemAdapter>();

    public SearchableMachineItemAdapter([NotNull]IKinematicMachineReference reference)
      : base(reference.DisplayName)
    {
      Reference = reference ?? throw new ArgumentNullException("reference");
    }

    public override object Icon
    {
      get
      {
        // The icon is requested from the reference on every read rather than stored.
        return Reference.GetIcon<Icon>();
      }
    }

    public IKinematicMachineReference Reference { get; }
  }
}
