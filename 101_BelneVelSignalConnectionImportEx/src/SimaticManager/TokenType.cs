namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
  /// <summary>
  /// Commands for EXPORT file and ".NET" file for import and export
  /// </summary>
  internal enum TokenType
  {
    /// <summary>
    /// Unknown is first, so a default TokenType is Unknown. Numeric values follow declaration
    /// order, so inserting a member shifts every value after it. The lexical kinds come first and
    /// the upper-case command names follow Comma; if commands are matched by name, renaming one
    /// changes what is recognized.
    /// </summary>
    Unknown,

    // Mark the end of the file.
    EndOfFile,

    // Normal identifier.
    Identifier,

    // String literal
    String,

    // Number
    Number,

    // For delimiting lists.
    Comma,

    /// <summary>
    /// Autocreated in hw cfg
    /// </summary>
    AUTOCREATED,

    /// <summary>
    /// PC Configuration
    /// </summary>
    BEGIN,

    /// <summary>
    /// Controller device, belonging to several subnets (Multiple network),
    /// </summary>
    CONTROLLER,

    /// <summary>
    /// Distributed peripherals
    /// </summary>
    DPSUBSYSTEM,

    /// <summary>
    /// Always on top, version
    /// </summary>
    FILEVERSION,

    /// <summary>
    /// Pc Configuration end
    /// </summary>
    END,

    /// <summary>
    /// Centralized peripherals
    /// </summary>
    IOSUBSYSTEM,

    /// <summary>
    /// Inputs of device
    /// </summary>
    LOCAL_IN_ADDRESSES,

    /// <summary>
    /// Outputs of device
    /// </summary>
    LOCAL_OUT_ADDRESSES,

    /// <summary>
    /// Master
    /// </summary>
    MASTER,

    /// <summary>
    /// Station parameter
    /// </summary>
    PARAMETER,

    /// <summary>
    /// In and output modules and functional modules, Peripheral interface is not included !!!!
    /// </summary>
    RACK,

    /// <summary>
    /// Redundancy, not implemented
    /// </summary>
    REDUNDANCY,

    /// <summary>
    /// Station (any)
    /// </summary>
    STATION,

    /// <summary>
    /// Bus
    /// </summary>
    SUBNET,

    /// <summary>
    /// Module parameter
    /// </summary>
    F_PARAMETER,

    /// <summary>
    /// Device name
    /// </summary>
    SYMBOL,

    /// <summary>
    /// Isochronous mode master new from S7 v5.4 (DCP-Master-System-Data), belongs to CP/MP
    /// </summary>
    IRT_DOMAIN,
  }
}
