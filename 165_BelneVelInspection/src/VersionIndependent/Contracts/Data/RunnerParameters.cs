/*
 * Holds the settings of one batch inspection run: the project, copy, function and report folders,
 * the plan file path, the maximum duration per step, the robot-info flags, and the search mode,
 * pattern and parameter. XmlIgnore keeps ConfigurationMergeFolder out of XML serialization.
 */
using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;
using System.Xml.Serialization;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Data
{
  // ReSharper disable once CheckNamespace
  public class RunnerParameters
  {
    // ReSharper disable once UnusedMember.Global
    // ReSharper disable once MemberCanBePrivate.Global
    // ReSharper disable once PropertyCanBeMadeInitOnly.Global
    [XmlIgnore]
    public string ConfigurationMergeFolder { get; set; }

    public bool CreateRobotInfo { get; set; }

    public bool CreateRobotInfoOnly { get; set; }

    public string FunctionFolderPath { get; set; }

    public string InspectionPlanFilePath { get; set; }

    /// <summary>
    /// Filled from the configuration's MaxDurationPerStep, which validation requires to be at least
    /// 1.
    /// </summary>
    public int MaxExecutionDuration { get; set; }

    public string ProjectCopyFolderPath { get; set; }

    public string ReportFolderPath { get; set; }

    public string ProjectFolderPath { get; set; }

    public SearchModeInformation SearchMode { get; set; }

    public bool RegularExpressionMode { get; set; }

    public string SearchParameter { get; set; }
  }
}
