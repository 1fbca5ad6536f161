/*
 * Builds tool and base frame tables from a KRL model's `$config.dat` module and serves them by
 * number. The constructor first seeds both tables with one shared zero frame at index 0. If the
 * module is found, the array initializations are read in two passes. The first pass turns
 * `TOOL_DATA` and `BASE_DATA` entries into frames and tracks the highest index seen. The second
 * pass attaches `TOOL_NAME` and `BASE_NAME` values, but only to indices the first pass created, so
 * the passes must run in that order. Lookups of unknown numbers return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
  public class ConfigDatFrameData : IFrameDataCache
  {
    public ConfigDatFrameData([NotNull] IKrlModel krlModel)
    {
      if (krlModel == null)
      {
        throw new ArgumentNullException("krlModel");
      }

      // The `nullFrame` field initializer runs before the constructor body, so the same non-null
      // instance is placed at index 0 of both tables; a `TOOL_DATA[0]` or `BASE_DATA[0]` entry
      // replaces it.
      this.tools = new Dictionary<int, ToolBaseData>
                   {
                     {0, this.nullFrame}
                   };
      this.bases = new Dictionary<int, ToolBaseData>
                   {
                     {0, this.nullFrame}
                   };

      // The first module whose data path ends with this backslash-separated suffix is used. If
      // none matches, the tables keep only index 0 and both highest numbers stay 0.
      IKrlModule configDat = krlModel.GetModules()
        .FirstOrDefault(m => m.DatPath.EndsWith("KRC\\R1\\System\\$config.dat"));

      if (configDat != null)
      {
        this.InitializeToolsAndBases(configDat);
      }
    }

    private readonly Dictionary<int, ToolBaseData> tools;
    private readonly Dictionary<int, ToolBaseData> bases;
    private readonly ToolBaseData nullFrame = new ToolBaseData
                                              {
                                                Index = 0,
                                                Frame = new Frame(0, 0, 0, 0, 0, 0),
                                                Name = "$NULLFRAME"
                                              };

    #region Public methods

    /// <summary>
    /// Gets the base with the given number or <c>null</c> if no base with that number exists.
    /// </summary>
    /// <param name="baseNumber">The number of the base.</param>
    /// <returns>The base with the given number.</returns>
    public ToolBaseData GetBase(int baseNumber)
    {
      ToolBaseData result;
      // A missing number yields null, not the zero frame, so callers must check; an existing entry
      // can still carry a null `Frame` (see `GetFrame`).
      if (!this.bases.TryGetValue(baseNumber, out result))
      {
        return null;
      }
      return result;
    }

    /// <summary>
    /// Gets the tool with the given number or <c>null</c> if no tool with that number exists.
    /// </summary>
    /// <param name="toolNumber">The number of the tool.</param>
    /// <returns>The tool with the given number.</returns>
    public ToolBaseData GetTool(int toolNumber)
    {
      ToolBaseData result;
      if (!this.tools.TryGetValue(toolNumber, out result))
      {
        return null;
      }
      return result;
    }

    /// <summary>
    /// Returns all tools.
    /// </summary>
    /// <returns>All tools.</returns>
    public IEnumerable<ToolBaseData> GetAllTools()
    {
      // Returns the live dictionary view, including the index 0 entry, in no guaranteed order.
      return this.tools.Values;
    }

    /// <summary>
    /// Returns all bases.
    /// </summary>
    /// <returns>All bases</returns>
    public IEnumerable<ToolBaseData> GetAllBases()
    {
      return this.bases.Values;
    }

    #endregion

    #region Public properties

    public int HighestToolNumber { get; private set; }

    public int HighestBaseNumber { get; private set; }

    #endregion

    #region Initialization

    /// <summary>
    /// Returns null when the initializer is not an aggregate or has no value; the caller still
    /// creates an entry, but with a null `Frame`.
    /// </summary>
    private Frame GetFrame(IKrlConstant constant)
    {
      var constantAggregate = constant as IKrlConstantAggregate;
      if (constantAggregate == null || constantAggregate.Value == null)
      {
        return null;
      }

      return Frame.FromAggregate(constantAggregate.Value);
    }

    private void InitializeToolsAndBases(IKrlModule configDat)
    {
      // The list is materialized because it is walked twice: here for frame data and again for
      // names.
      List<IKrlArrayInitialization> arrayInitializations = configDat.DeclarationList
                                                                    .OfType<IKrlArrayInitialization>()
                                                                    .ToList();
      foreach (var arrayInitialization in arrayInitializations)
      {
        if (string.Equals(arrayInitialization.IdentifierReference.Name, "TOOL_DATA", StringComparison.InvariantCultureIgnoreCase))
        {
          // Only the first array index is used; initializations without a resolvable index are
          // skipped.
          int? index = arrayInitialization.IdentifierReference.GetIndex(0);
          if (index.HasValue)
          {
            // Indexer assignment means a repeated index overwrites the earlier entry instead of
            // throwing.
            this.tools[index.Value] = new ToolBaseData {Index = index.Value, Frame = this.GetFrame(arrayInitialization.Constant)};
            // The value starts at 0 and only grows. For example, entries `[1]` and `[16]` give 16;
            // negative indices never lower it.
            this.HighestToolNumber = Math.Max(this.HighestToolNumber, index.Value);
          }
        }
        else if (string.Equals(arrayInitialization.IdentifierReference.Name, "BASE_DATA", StringComparison.InvariantCultureIgnoreCase))
        {
          int? index = arrayInitialization.IdentifierReference.GetIndex(0);
          if (index.HasValue)
          {
            this.bases[index.Value] = new ToolBaseData { Index = index.Value, Frame = this.GetFrame(arrayInitialization.Constant) };
            this.HighestBaseNumber = Math.Max(this.HighestBaseNumber, index.Value);
          }
        }
      }

      this.InitializeToolsAndBasesNames(arrayInitializations);
    }

    private void InitializeToolsAndBasesNames(IEnumerable<IKrlArrayInitialization> declarations)
    {
      foreach (var arrayInitialization in declarations)
      {
        if (string.Equals(arrayInitialization.IdentifierReference.Name, "TOOL_NAME", StringComparison.InvariantCultureIgnoreCase))
        {
          int? index = arrayInitialization.IdentifierReference.GetIndex(0);
          ToolBaseData toolBaseData;
          // A name whose index had no `TOOL_DATA` entry is dropped, because no entry exists to
          // receive it.
          if (index.HasValue && this.tools.TryGetValue(index.Value, out toolBaseData))
          {
            // The constant's value is converted to text and trimmed of surrounding whitespace.
            toolBaseData.Name = arrayInitialization.Constant.GetValue().ToString().Trim();
          }
        }
        else if (string.Equals(arrayInitialization.IdentifierReference.Name, "BASE_NAME", StringComparison.InvariantCultureIgnoreCase))
        {
          int? index = arrayInitialization.IdentifierReference.GetIndex(0);
          ToolBaseData toolBaseData;
          if (index.HasValue && this.bases.TryGetValue(index.Value, out toolBaseData))
          {
            toolBaseData.Name = arrayInitialization.Constant.GetValue().ToString().Trim();
          }
        }
      }
    }

    #endregion
  }
}
