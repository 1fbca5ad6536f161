/*
 * Blanks the identity fields of an inspection plan configuration (name, description, checksum,
 * plan identifier and each step's function identifier) so that its serialized form depends only on
 * the remaining content. It then writes the saved values back.
 * PrepareConfigurationForSerialization saves and clears, and RestoreInspectionPlanConfiguration
 * restores. The saved values live in instance fields, so one instance holds one configuration at a
 * time. Calls must pair Prepare then Restore on the same configuration, with no other Prepare in
 * between.
 */
using System;
using System.Collections.Generic;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;

namespace BelneVel.Inspection.Checksum
{
  public class ChecksumHelper : IChecksumHelper
  {
    /// <summary>
    /// Step function identifiers captured at Prepare, in step order; index i belongs to step i.
    /// </summary>
    private readonly List<Guid> guidlist = new List<Guid>();

    private string checksum;
    private string description;
    private Guid identifier;
    private string name;

    public void PrepareConfigurationForSerialization(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      // Properties are saved before they are cleared, since clearing first would save the blanks.
      SaveInspectionPlanConfigurationProperties(inspectionPlanConfiguration);
      SaveAndClearIdentifiers(inspectionPlanConfiguration);
      ClearInspectionPlanConfigurationProperties(inspectionPlanConfiguration);
    }

    public void RestoreInspectionPlanConfiguration(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      // Precondition: the step list must have the same count and order as at Prepare. If there are
      // more steps now, guidlist[i] throws ArgumentOutOfRangeException.
      RestoreInspectionPlanConfigurationProperties(inspectionPlanConfiguration);
      RestoreIdentifiers(inspectionPlanConfiguration);
    }

    private void ClearInspectionPlanConfigurationProperties(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      inspectionPlanConfiguration.Name = string.Empty;
      inspectionPlanConfiguration.Description = string.Empty;
      // The stored checksum is fixed to "0" so it never feeds into its own value. Restoring puts
      // it back.
      inspectionPlanConfiguration.Checksum = "0";
      inspectionPlanConfiguration.Identifier = Guid.Empty;
    }

    private void RestoreIdentifiers(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      for (int i = 0; i < inspectionPlanConfiguration.InspectionStepConfigurations.Count; i++)
      {
        inspectionPlanConfiguration.InspectionStepConfigurations[i].InspectionFunctionIdentifier = this.guidlist[i];
      }
    }

    private void RestoreInspectionPlanConfigurationProperties(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      inspectionPlanConfiguration.Description = this.description;
      inspectionPlanConfiguration.Checksum = this.checksum;
      inspectionPlanConfiguration.Identifier = this.identifier;
      inspectionPlanConfiguration.Name = this.name;
    }

    private void SaveAndClearIdentifiers(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      // Cleared so a repeated Prepare does not append after old entries, which keeps index i
      // aligned with step i.
      this.guidlist.Clear();

      foreach (var stepConfiguration in inspectionPlanConfiguration.InspectionStepConfigurations)
      {
        guidlist.Add(stepConfiguration.InspectionFunctionIdentifier);
        stepConfiguration.InspectionFunctionIdentifier = Guid.Empty;
      }
    }

    private void SaveInspectionPlanConfigurationProperties(InspectionPlanConfiguration inspectionPlanConfiguration)
    {
      this.identifier = inspectionPlanConfiguration.Identifier;
      this.description = inspectionPlanConfiguration.Description;
      this.checksum = inspectionPlanConfiguration.Checksum;
      this.name = inspectionPlanConfiguration.Name;
    }
  }
}
