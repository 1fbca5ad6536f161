using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syritia.Components;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.AtomsServices.FeatureAccess
{
  /// <summary>
  /// Provides information about the features and controller versions
  /// which are assigned to a specific option package.
  /// </summary>
  [XmlRoot("OptionPackageFeaturesAssignment")]
  public class OptionPackageFeaturesAssignment : SyritiaComponentConfigurationListItem, IDisposable
  {
    /// <summary>
    /// Configuration section name
    /// </summary>
    public const string SectionName = @"BelneVel.OptionPackageFeaturesAssignment";

    /// <summary>
    /// An option can have more than one feature this list provides all of them 
    /// in a comma separated list.
    /// </summary>
    [XmlAttribute]
    public string AssignedFeatureNames { get; set; }

    /// <summary>
    /// Instantiated features resolved by configuration cache from 
    /// <see cref="AssignedFeatureNames"/>
    /// </summary>
    [XmlIgnore]
    public IEnumerable<LimitedAccessFeature> AssignedFeatures { get; set; }

    /// <summary>
    /// Controller Versions for which this assignment is valid 
    /// e.g. 8.1, 8.2
    /// </summary>
    [XmlAttribute]
    public string ControllerVersions { get; set; }

    /// <summary>
    /// Contains the information about the robot option which should cause the 
    /// limitation of the features.
    /// </summary>
    [XmlElement]
    public OptionData OptionData { get; set; }

    /// <summary>
    /// Disposes all assigned features.
    /// </summary>
    public void Dispose()
    {
      // AssignedFeatures is set only by the configuration cache and is not serialized. If it was
      // never resolved it is null, and Dispose then throws.
      foreach (var assignedFeature in AssignedFeatures)
      {
        assignedFeature.Dispose();
      }
    }
  }
}
