/*
 * Feature row for the module-instance area. It adds two notifying text properties and two plain
 * integer lists beside them.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using BelneVel.WorkVisual.Trace.Config.DataContracts;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.ModuleInstances
{
  public class FeatureUpdateAdapter : UpdateFeatureBaseAdapter
  {
    /// <summary>
    /// Both text fields start as empty strings rather than null, so readers get an empty string
    /// before any assignment.
    /// </summary>
    private string instanceInformation = string.Empty;

    private string idInformation = string.Empty;

    public FeatureUpdateAdapter(string displayName, UpdateInstructionType updateInstructionType) : base(displayName, updateInstructionType)
    {
      // Both lists start empty. Replacing them or changing their contents raises no property
      // change notification, unlike the two text properties.
      InstanceIds = new List<int>();
      IdsList = new List<int>();
    }

    public string InstanceInformation
    {
      get
      {
        return instanceInformation;
      }

      set
      {
        if (instanceInformation == value)
        {
          return;
        }

        instanceInformation = value;
        FirePropertyChanged(() => InstanceInformation);
      }
    }

    public List<int> InstanceIds { get; set; }

    public string IdInformation
    {
      get
      {
        return idInformation;
      }

      set
      {
        if (idInformation == value)
        {
          return;
        }

        idInformation = value;
        FirePropertyChanged(() => IdInformation);
      }
    }

    public List<int> IdsList { get; set; }
  }
}
