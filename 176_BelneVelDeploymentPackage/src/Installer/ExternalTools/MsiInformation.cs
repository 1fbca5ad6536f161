/*
 * Holds the product code, upgrade code and version read from an MSI package. Guid.Empty marks a
 * code that is absent.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
using System;
using System.Xml.Serialization;

public class MsiInformation
{
	public Guid ProductCode { get; set; }

	[XmlIgnore]
	public Version ProductVersion { get; set; }

	public Guid UpgradeCode { get; set; }
}
}
