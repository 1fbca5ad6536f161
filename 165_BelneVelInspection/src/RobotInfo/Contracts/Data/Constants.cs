namespace BelneVel.Inspection.RobotInfo.Contracts.Data
{
  /// <summary>
  /// Name of resource XSL Template for inspection report
  /// </summary>
  public static class Constants
  {
    /// <summary>Name of the archive creation timestamp node in xsl</summary>
    public const string ARCHIVECREATEDON = "ArchiveCreatedOn";

    /// <summary>Name of the documentation node in the xsl</summary>
    public const string DOCUMENTATION = "Documentation";

    /// <summary>Name of the factory node in the xsl</summary>
    public const string FACTORY = "Factory";

    /// <summary>Name of the hall node in the xsl</summary>
    public const string HALL = "Hall";

    /// <summary>Name of the operator node in the xsl</summary>
    public const string OPERATORNAME = "OperatorName";

    /// <summary>
    /// The regular expression pattern for resource keys in report definition
    /// </summary>
    public const string ResxReportPattern = @"(\{resx:)(.*)(\})";

    /// <summary>Name of the robot archive node in the xsl</summary>
    public const string ROBOTARCHIVE = "RobotArchive";

    /// <summary>Name of the robot node in the xsl</summary>
    public const string ROBOTNAME = "RobotName";

    /// <summary>Name of the safe robot extension node in the xsl</summary>
    public const string SAFEROBOTER = "SafeRoboter";

    /// <summary>Name of the target folder node in the xsl</summary>
    public const string TARGETFOLDER = "TargetFolder";

    /// <summary>Name of the robot kinematic node in the xsl</summary>
    public const string TRAFONAME = "TrafoName";

    public const string CommissioningLog = "InbetriebnahmeLog";
    /// <summary>
    /// Includes the leading dot, so it can be appended directly to a base name.
    /// </summary>
    public const string CommissioningLogFileExtension = ".html";
    public const string CompanyParameter = "CompanyName";
    public const string ActivationCode = "ActivationCode";
    public const string Comments = "Comments";

    /// <summary>
    /// Node name of tool data in config.dat
    /// </summary>
    public const string TOOLNAME = "TOOL_NAME";

    /// <summary>
    /// Node name of base data in config.dat
    /// </summary>
    public const string BASENAME = "BASE_NAME";
    /// <summary>
    /// Index of the (.*) group in ResxReportPattern. "{resx:Title}" yields "Title". The greedy .*
    /// runs to the last "}", so "{resx:A} {resx:B}" yields "A} {resx:B".
    /// </summary>
    public const int ResourceKeyRegExGroupIndex = 2;
    /// <summary>
    /// Resource key of the XSL transformation. Renaming it requires the same rename in the
    /// resources.
    /// </summary>
    public const string XslTransformationResourceKey = "XslTransformation";
  }
}
