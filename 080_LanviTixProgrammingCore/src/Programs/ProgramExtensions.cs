/*
 * Extension methods that store and read per-program KRL settings (directory, submit flag,
 * checksums, synchronization state and date, hidden flag, program data) as properties on the
 * program, and build controller file paths from them. Volatile programs are marked by a name
 * prefix; GetProgramName strips the prefix, so the path builders and the name checks work on the
 * bare name. Lookups go from a program through its executor's node and component to a KRL
 * executor's program manager. Most setters go through EnsureProperty, which creates a missing
 * property on first write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Krl2.Io;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs
{
   public static class ProgramExtensions
   {
      /// <summary>
      /// Case-insensitive set of executor-level property names.
      /// </summary>
      internal static readonly ICollection<string> KrlExecutorProperties = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
      {
         "ProgramModuleName",
         "ProgramStepMode",
         "MotionExecutionLog",
         "TraceDataRecording",
         "OnlineExecution",
         "OnlineAddress",
         "OnlineConnectionMode",
         "ProgramEndMode"
      };

      /// <summary>
      /// Case-insensitive set of the per-program KRL property names below; ResetAllPrograms removes
      /// each of them from system programs.
      /// </summary>
      internal static readonly ICollection<string> KrlProgramProperties = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
      {
         "KrlDefaultDatChecksum",
         "KrlDefaultSourceChecksum",
         "KrlDirectory",
         "KrlIsDefaultFile",
         "KrlIsSubmit",
         "KrlManualSynchronizationRequired",
         "KrlSynchronizationDatChecksum",
         "KrlSynchronizationSourceChecksum",
         "KrlSynchronizationState",
         "KrlSynchronizationDate"
      };

      /// <summary>
      /// Used by GetKrlDirectory whenever the directory property is missing or empty.
      /// </summary>
      private const string DefaultPath = "KRC:\\R1\\Program";

      private const string KrlDefaultDatChecksumPropertyName = "KrlDefaultDatChecksum";

      private const string KrlDefaultSourceChecksumPropertyName = "KrlDefaultSourceChecksum";

      private const string KrlDirectoryPropertyName = "KrlDirectory";

      private const string KrlIsDefaultFilePropertyName = "KrlIsDefaultFile";

      private const string KrlIsSubmitPropertyName = "KrlIsSubmit";

      private const string KrlManualSynchronizationRequiredPropertyName = "KrlManualSynchronizationRequired";

      private const string KrlSynchronizationDatChecksumPropertyName = "KrlSynchronizationDatChecksum";

      private const string KrlSynchronizationDatePropertyName = "KrlSynchronizationDate";

      private const string KrlSynchronizationSourceChecksumPropertyName = "KrlSynchronizationSourceChecksum";

      private const string KrlSynchronizationStatePropertyName = "KrlSynchronizationState";

      /// <summary>
      /// Marks a program as volatile when its name starts with this text, compared
      /// case-insensitively.
      /// </summary>
      private const string VolatileProgramPrefix = "|VOLATILE|";

      private const string HiddenPropertyName = "IsHidden";

      /// <summary>
      /// Picks the first system program as active (null if there is none), then empties every
      /// system program and deletes every other program.
      /// </summary>
      public static void ResetAllPrograms(this IExecutor executor)
      {
         executor.ActiveProgram = executor.Programs.FirstOrDefault(p => p.IsSystem);
         // Iterates over a copy because DeleteProgram changes executor.Programs during the loop.
         foreach (IProgram program in executor.Programs.ToArray())
         {
            if (program.IsSystem)
            {
               program.ClearPositions();
               program.MainRoutine.Clear();
               // ToList takes a snapshot, so removing routines does not change the sequence being
               // enumerated.
               program.Routines.ToList().ForEach(r => executor.Program.RemoveRoutine(r));

               foreach (string propertyName in KrlProgramProperties)
               {
                  program.RemoveProperty(propertyName);
               }
            }
            else
            {
               executor.DeleteProgram(program);
            }
         }
      }

      /// <summary>
      /// GetVolatileProgramName undoes this, so a name of "Foo" is stored as "|VOLATILE|Foo" and
      /// reads back as "Foo".
      /// </summary>
      public static IProgram CreateVolatileProgram(this IExecutor executor, string name)
      {
         return executor.CreateProgram(VolatileProgramPrefix + name);
      }

      public static IProgram CreateHiddenProgram(this IExecutor executor, string name)
      {
         // The hidden flag is written before the name is assigned.
         IProgram program = executor.CreateProgram();
         program.SetHidden(true);
         program.Name = name;
         return program;
      }

      public static IManagedProgram FindManagedProgram(this IProgram program, string searchPath)
      {
         if (program == null)
         {
            throw new ArgumentNullException("program");
         }

         // For "R1/Program/Foo.src": ChangeExtension gives "R1/Program/Foo.", TrimEnd gives
         // "R1/Program/Foo", and Replace gives "R1\Program\Foo".
         string normalizedSearchPath = NormalizePath(searchPath);

         foreach (IManagedProgram p in program.GetProgramManager().GetAllPrograms())
         {
            // Case-insensitive suffix match on the full path; the first managed program in the
            // manager's order wins.
            if (p.FullPath.EndsWith(normalizedSearchPath, StringComparison.OrdinalIgnoreCase))
            {
               return p;
            }
         }

         return null;
      }

      public static IProgram FindProgram(this IProgram program, string searchPath)
      {
         // Null when no managed program matches.
         return program.FindManagedProgram(searchPath)?.OriginalProgram;
      }

      /// <summary>
      /// Deferred iterator, so the executor check runs only when enumeration starts. It yields
      /// nothing if the program has no executor.
      /// </summary>
      public static IEnumerable<IProgram> GetAllPrograms(this IProgram program)
      {
         if (program.Executor == null)
         {
            yield break;
         }

         // Start with all valid volatile programs.
         if (program.IsVolatileProgram())
         {
            // Volatile programs only see other volatile programs. Those with an empty name are
            // excluded; a name of exactly the prefix is still included.
            foreach (IProgram p in program.Executor.Programs.Where(p => p.IsVolatileProgram() && !string.IsNullOrEmpty(p.Name)))
            {
               yield return p;
            }
         }
         // Start with all non volatile programs.
         else
         {
            // Programs with a null or empty name count as volatile, so they never appear in this
            // set.
            foreach (IProgram p in program.Executor.Programs.Where(p => !p.IsVolatileProgram()))
            {
               yield return p;
            }
         }
      }

      public static IProgram GetConfigProgram(this IProgram program)
      {
         // First public program, within this program's volatile or non-volatile group, whose bare
         // name is "$config" in any case.
         return program.GetAllPrograms().FirstOrDefault(p => p.IsConfigDat());
      }

      public static IProgram GetGlobalPointsProgram(this IProgram program)
      {
         return program.GetAllPrograms().FirstOrDefault(p => p.IsGlobalPointsDat());
      }

      public static string GetKrlDatFilePath(this IProgram program)
      {
         string programName = program.GetProgramName();
         if (string.IsNullOrEmpty(programName))
         {
            throw new ArgumentException("Program name is not set.", "program");
         }

         // With no directory property and name "Foo" this gives "KRC:\R1\Program\Foo.dat".
         return program.GetKrlDirectory() + "\\" + programName + ".dat";
      }

      public static IEnumerable<string> GetKrlFilePaths(this IProgram program)
      {
         // The source path always comes first; submit programs have no data file, so they yield
         // only their .sub path.
         yield return program.GetKrlSourceFilePath();
         if (!program.IsKrlSubmit())
         {
            yield return program.GetKrlDatFilePath();
         }
      }

      /// <summary>
      /// For submit programs datFile is always null. The paths come from GetKrlSourceFilePath and
      /// GetKrlDatFilePath, so a program without a name throws before any file lookup.
      /// </summary>
      public static void GetKrlFiles(this IProgram program, IKrlFileSystem krlFileSystem, out IKrlFile sourceFile, out IKrlFile datFile)
      {
         if (program.IsKrlSubmit())
         {
            sourceFile = krlFileSystem.Root.GetFile(program.GetKrlSourceFilePath());
            datFile = null;
            return;
         }

         sourceFile = krlFileSystem.Root.GetFile(program.GetKrlSourceFilePath());
         datFile = krlFileSystem.Root.GetFile(program.GetKrlDatFilePath());
      }

      public static string GetKrlModulePath(this IProgram program)
      {
         string programName = program.GetProgramName();
         if (string.IsNullOrEmpty(programName))
         {
            throw new ArgumentException("Program name is not set.", "program");
         }

         // Same as the file paths but with no extension, for example "KRC:\R1\Program\Foo".
         return program.GetKrlDirectory() + "\\" + programName;
      }

      public static string GetKrlSourceFilePath(this IProgram program)
      {
         string programName = program.GetProgramName();
         if (string.IsNullOrEmpty(programName))
         {
            throw new ArgumentException("Program name is not set.", "program");
         }

         // The extension depends on the submit flag: ".sub" when it is set, ".src" otherwise.
         if (program.IsKrlSubmit())
         {
            return program.GetKrlDirectory() + "\\" + programName + ".sub";
         }
         else
         {
            return program.GetKrlDirectory() + "\\" + programName + ".src";
         }
      }

      public static IManagedProgram GetManagedProgram(this IProgram program)
      {
         if (program == null)
         {
            throw new ArgumentNullException("program");
         }

         IProgramManager programManager = program.GetProgramManager();
         if (programManager == null)
         {
            return null;
         }

         // Null when the program manager cannot be reached.
         return programManager.GetProgram(program);
      }

      public static IEnumerable<IProgram> GetOtherPrograms(this IProgram program)
      {
         return program.GetAllPrograms().Where(p => p != program);
      }

      public static IProgram GetProgram(this IStatement statement)
      {
         // Null when the statement is not attached to a routine.
         return statement.Routine?.Program;
      }

      public static string GetProgramData(this IProgram program)
      {
         // An invalid program reads as having no data.
         if (!program.IsValid)
         {
            return null;
         }

         return program.GetProperty("ProgramData")?.Value as string;
      }

      public static IProgramManager GetProgramManager(this IProgram program)
      {
         if (program == null)
         {
            throw new ArgumentNullException("program");
         }

         // The explicit cast throws InvalidCastException if the executor is not an IBehavior. Any
         // null link in the chain below returns null instead.
         var executor = (IBehavior)program.Executor;
         if (executor == null)
         {
            return null;
         }

         ISimNode node = executor.Node;
         if (node == null)
         {
            return null;
         }

         ISimComponent simComponent = node.Component;
         if (simComponent == null)
         {
            return null;
         }

         return simComponent.GetKrlExecutor()?.ProgramManager;
      }

      public static string GetProgramName(this IProgram program)
      {
         // Never returns null: a null name counts as volatile, and GetVolatileProgramName maps it
         // to an empty string.
         if (program.IsVolatileProgram())
         {
            return program.GetVolatileProgramName();
         }

         return program.Name;
      }

      public static string GetVolatileProgramName(this IProgram program)
      {
         // Returns an empty string when the name is null or lacks the prefix, so callers can
         // compare the result without a null check.
         if (program.Name == null || !program.Name.StartsWith(VolatileProgramPrefix, StringComparison.InvariantCultureIgnoreCase))
         {
            return string.Empty;
         }

         return program.Name.Substring(VolatileProgramPrefix.Length);
      }

      public static bool IsConfigDat(this IProgram program)
      {
         // Safe to call on unnamed programs because GetProgramName returns an empty string rather
         // than null.
         return program.IsPublic && program.GetProgramName().Equals("$config", StringComparison.OrdinalIgnoreCase);
      }

      public static bool IsEmptyProgram(this IProgram program)
      {
         // Null collections count as empty; any position, routine or main-routine statement makes
         // the program non-empty.
         if (program.Positions != null && program.Positions.Count > 0)
         {
            return false;
         }

         if (program.Routines != null && program.Routines.Count > 0)
         {
            return false;
         }

         if (program.MainRoutine?.Statements != null && program.MainRoutine.Statements.Count > 0)
         {
            return false;
         }

         return true;
      }

      public static bool IsGlobalPointsDat(this IProgram program)
      {
         return program.IsPublic && program.GetProgramName().Equals("Global_Points", StringComparison.OrdinalIgnoreCase);
      }

      public static bool IsIgnoredOnControllerSync(this IProgram program)
      {
         // Defaults to false when the property is absent.
         return program.GetPropertyValue<bool>("IsIgnoredOnControllerSync", false);
      }

      public static bool IsVolatileProgram(this IProgram program)
      {
         return string.IsNullOrEmpty(program.Name) || program.Name.StartsWith(VolatileProgramPrefix, StringComparison.InvariantCultureIgnoreCase);
      }

      public static bool IsHidden(this IProgram program)
      {
         return program.GetPropertyValue<bool>(HiddenPropertyName, false);
      }

      public static void SetProgramData(this IProgram program, string data)
      {
         // Skipping equal values means a program that never had data gets no property when it is
         // set to null. Also, because an invalid program reads as null, setting null on it does
         // nothing.
         if (program.GetProgramData() == data)
         {
            return;
         }

         // The property is kept invisible so it does not show among the program's visible
         // properties.
         IProperty property = program.EnsureProperty<string>("ProgramData");
         property.IsVisible = false;
         property.Value = data;
      }

      internal static string GetKrlDefaultDatChecksum(this IProgram program)
      {
         return program.GetProperty(KrlDefaultDatChecksumPropertyName)?.Value as string ?? string.Empty;
      }

      internal static string GetKrlDefaultSourceChecksum(this IProgram program)
      {
         return program.GetProperty(KrlDefaultSourceChecksumPropertyName)?.Value as string ?? string.Empty;
      }

      internal static string GetKrlDirectory(this IProgram program)
      {
         // A missing or empty value falls back to DefaultPath.
         string directory = (string)program.GetProperty(KrlDirectoryPropertyName)?.Value;
         if (string.IsNullOrEmpty(directory))
         {
            return DefaultPath;
         }

         return directory;
      }

      internal static string GetKrlSynchronizationDatChecksum(this IProgram program)
      {
         return program.GetProperty(KrlSynchronizationDatChecksumPropertyName)?.Value as string ?? string.Empty;
      }

      internal static DateTime? GetKrlSynchronizationDate(this IProgram program)
      {
         IProperty property = program.GetProperty(KrlSynchronizationDatePropertyName);
         if (property == null)
         {
            return null;
         }

         // The value is stored as a UTC tick count in text form; long.Parse throws if the text is
         // not a number. The result always has DateTimeKind.Utc.
         return new DateTime(long.Parse((string)property.Value), DateTimeKind.Utc);
      }

      internal static string GetKrlSynchronizationSourceChecksum(this IProgram program)
      {
         return program.GetProperty(KrlSynchronizationSourceChecksumPropertyName)?.Value as string ?? string.Empty;
      }

      internal static SynchronizationState GetKrlSynchronizationState(this IProgram program)
      {
         string stateProperty = program.GetProperty(KrlSynchronizationStatePropertyName)?.Value as string;
         if (!string.IsNullOrEmpty(stateProperty))
         {
            // Case-insensitive parse that throws on a name that is not a SynchronizationState
            // member.
            return (SynchronizationState)Enum.Parse(typeof(SynchronizationState), stateProperty, true);
         }

         // A missing or empty state is treated as ProgramIsNewer.
         return SynchronizationState.ProgramIsNewer;
      }

      internal static bool HasBeenSynchronizedBefore(this IProgram program)
      {
         // True once SetKrlSynchronizationDate has written a date, whatever the state property
         // holds.
         return program.GetKrlSynchronizationDate().HasValue;
      }

      internal static bool HasKrlSynchronizationStateProperty(this IProgram program)
      {
         return program.GetProperty(KrlSynchronizationStatePropertyName) != null;
      }

      internal static bool IsKrlDefaultFile(this IProgram program)
      {
         IProperty property = program.GetProperty(KrlIsDefaultFilePropertyName);
         return property != null && (bool)property.Value;
      }

      internal static bool IsKrlManualSynchronizationRequired(this IProgram program)
      {
         IProperty property = program.GetProperty(KrlManualSynchronizationRequiredPropertyName);
         return property != null && (bool)property.Value;
      }

      internal static bool IsKrlSubmit(this IProgram program)
      {
         // Casting to bool? makes a missing property or null value read as false.
         return (bool?)program.GetProperty(KrlIsSubmitPropertyName)?.Value == true;
      }

      internal static void SetIsIgnoredOnControllerSync(this IProgram program, bool value)
      {
         program.SetPropertyValue("IsIgnoredOnControllerSync", value);
      }

      internal static void SetIsKrlSubmit(this IProgram program, bool value)
      {
         // Because the getter reads a missing property as false, setting false on a program
         // without the property creates nothing.
         if (program.IsKrlSubmit() != value)
         {
            program.EnsureProperty<bool>(KrlIsSubmitPropertyName).Value = value;
         }
      }

      internal static void SetKrlDefaultDatChecksum(this IProgram program, string value)
      {
         program.EnsureProperty<string>(KrlDefaultDatChecksumPropertyName).Value = value;
      }

      internal static void SetKrlDefaultFile(this IProgram program, bool value)
      {
         // As with the submit flag, writing the default false leaves a missing property absent.
         if (program.IsKrlDefaultFile() != value)
         {
            program.EnsureProperty<bool>(KrlIsDefaultFilePropertyName).Value = value;
         }
      }

      internal static void SetKrlDefaultSourceChecksum(this IProgram program, string value)
      {
         program.EnsureProperty<string>(KrlDefaultSourceChecksumPropertyName).Value = value;
      }

      internal static void SetKrlDirectory(this IProgram program, string directory)
      {
         if (directory == null)
         {
            throw new ArgumentNullException("directory");
         }
         else if (!directory.StartsWith("KRC:"))
         {
            throw new ArgumentException("Directory must start with KRC:\\.", "directory");
         }

         program.EnsureProperty<string>(KrlDirectoryPropertyName).Value = directory;
      }

      internal static void SetKrlManualSynchronizationRequired(this IProgram program, bool value)
      {
         if (program.IsKrlManualSynchronizationRequired() != value)
         {
            program.EnsureProperty<bool>(KrlManualSynchronizationRequiredPropertyName).Value = value;
         }
      }

      internal static void SetKrlSynchronizationDatChecksum(this IProgram program, string value)
      {
         program.EnsureProperty<string>(KrlSynchronizationDatChecksumPropertyName).Value = value;
      }

      internal static void SetKrlSynchronizationDate(this IProgram program, DateTime date)
      {
         // Converts to UTC before storing the ticks, so a local time reads back through
         // GetKrlSynchronizationDate as the same instant in UTC.
         program.EnsureProperty<string>(KrlSynchronizationDatePropertyName).Value = date.ToUniversalTime().Ticks.ToString();
      }

      internal static void SetKrlSynchronizationSourceChecksum(this IProgram program, string value)
      {
         program.EnsureProperty<string>(KrlSynchronizationSourceChecksumPropertyName).Value = value;
      }

      internal static void SetKrlSynchronizationState(this IProgram program, SynchronizationState value)
      {
         // The getter defaults to ProgramIsNewer, so setting ProgramIsNewer on a program without
         // the property does not create it, and HasKrlSynchronizationStateProperty stays false.
         if (program.GetKrlSynchronizationState() != value)
         {
            program.EnsureProperty<string>(KrlSynchronizationStatePropertyName).Value = value.ToString();
         }
      }

      internal static void SetHidden(this IProgram program, bool value)
      {
         program.EnsureProperty<bool>(HiddenPropertyName).Value = value;
      }

      /// <summary>
      /// Returns an existing property with this name whatever its type. Only a missing one is
      /// created, unconstrained, of type T and with Order -1.
      /// </summary>
      private static IProperty EnsureProperty<T>(this IPropertyContainer program, string name)
      {
         IProperty property = program.GetProperty(name);
         if (property != null)
         {
            return property;
         }

         property = program.CreateProperty(typeof(T), PropertyConstraintType.NotConstrained, name);
         property.Order = -1;
         return property;
      }

      private static string NormalizePath(string searchPath)
      {
         // Strips any extension and the dot left behind, then turns forward slashes into
         // backslashes to match the controller path form.
         return Path.ChangeExtension(searchPath, string.Empty).TrimEnd('.').Replace('/', '\\');
      }
   }
}
