namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies {
  /// <summary>
  /// This class contains list of regular expressions.
  /// </summary>
  public class RegularExpressions {
    /// <summary>
    /// Gets the regular expression for a valid file name.
    /// </summary>
    public static string FileName {
      get {
        // This requires at least one dot-separated extension. Names may contain only letters,
        // digits, '_' and '-'.
        return @"^(([A-Za-z0-9]|_|-)+[.])+[A-Za-z0-9]+$";
      }
    }

    /// <summary>
    /// Gets the regular expression for a valid directory name.
    /// </summary>
    public static string DirectoryName {
      get {
        // The first character cannot be a dot, and later characters may be dots.
        return @"^[a-zA-Z0-9_][a-zA-Z0-9_.]*$";
      }
    }
    /// <summary>
    /// Gets the regular expression for all not allowed characters of the option package name.
    /// </summary>
    public static string OptionPackageNameCorrection {
      get {
        // This matches the characters to strip or replace. Letters, digits, '_', '.', '&',
        // whitespace and '-' are kept.
        return @"[^a-zA-Z0-9_.&\s\-]";
      }
    }

    /// <summary>
    /// Gets the regular expression for a valid supported krc version.
    /// </summary>
    public static string SupportedKrcVersion {
      get {
        // Only Major.Minor entries, separated by commas, with optional spaces after each comma.
        return @"^\d{1,5}\.\d{1,5}(,\s*\d{1,5}\.\d{1,5})*$";
      }
    }

    /// <summary>
    /// Gets the regular expression for checking if a given string contains none parsable krc versions.
    /// </summary>
    public static string WrongKrcVersions {
      get {
        // Micro parts are also allowed, and an empty string matches too.
        return @"^(\d{1,5}\.\d{1,5}(\.\d{1,5})?(,\s*\d{1,5}\.\d{1,5}(\.\d{1,5})?)*)?$";
      }
    }

    /// <summary>
    /// Gets the regular expression for customer names.
    /// </summary>
    public static string Customer {
      get {
        // Rejects names that begin, after optional whitespace, with the given word in any letter
        // case.
        return @"^(?i:(?!\s*landalia)).*$";
      }
    }

    /// <summary>
    /// Gets the regular expression for 'IsModule' file name.
    /// </summary>
    public static string IsModuleXmlFileName {
      get {
        // The dot before "xml" is unescaped, so it matches any character.
        return @"^Module(s)?_(.?)*.xml$";
      }
    }
  }
}
