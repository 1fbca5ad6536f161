/*
 * Builds the same tool and base tables from the application's tool/base management service, for
 * the device controller that owns the given root path. The constructor resolves the services,
 * locates the controller, then copies every tool and base reference the service reports into its
 * own `ToolBaseData` entries. Unlike the config-based variant, index 0 is not pre-seeded. Unknown
 * numbers return a shared zero frame instead of null. The highest numbers come from the service's
 * counts.
 */
using System;
using System.Collections.Generic;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
  public class ProjectFrameData : IFrameDataCache
  {
    public ProjectFrameData(string rootPath)
    {
      IAtomsServices atomsServices = TheApplication.GetService<IAtomsServices>();
      // May yield null when neither lookup finds a controller; the result is passed to the service
      // as is.
      IDeviceController controller = this.GetController(atomsServices, rootPath);
      IToolBaseManagement toolBaseManagement = TheApplication.GetService<IToolBaseManagement>();
      this.InitializeToolsAndBases(toolBaseManagement, controller);
    }

    private readonly Dictionary<int, ToolBaseData> bases = new Dictionary<int, ToolBaseData>();
    private readonly Dictionary<int, ToolBaseData> tools = new Dictionary<int, ToolBaseData>();
    private readonly ToolBaseData nullFrame = new ToolBaseData
                                              {
                                                Index = 0,
                                                Frame = new Frame(0, 0, 0, 0, 0, 0),
                                                Name = "$NULLFRAME"
                                              };

    #region Public methods

    /// <summary>
    /// Gets the base with the given number or the null frame if no base with that number exists.
    /// </summary>
    /// <param name="baseNumber">The number of the base.</param>
    /// <returns>The base with the given number.</returns>
    public ToolBaseData GetBase(int baseNumber)
    {
      ToolBaseData result;
      if (!this.bases.TryGetValue(baseNumber, out result))
      {
        // The same `nullFrame` instance is returned for every miss, so changing it would affect
        // later lookups of any unknown base or tool.
        return this.nullFrame;
      }
      return result;
    }

    /// <summary>
    /// Gets the tool with the given number or the null frame if no tool with that number exists.
    /// </summary>
    /// <param name="toolNumber">The number of the tool.</param>
    /// <returns>The tool with the given number.</returns>
    public ToolBaseData GetTool(int toolNumber)
    {
      ToolBaseData result;
      if (!this.tools.TryGetValue(toolNumber, out result))
      {
        return this.nullFrame;
      }
      return result;
    }

    /// <summary>
    /// Returns all tools.
    /// </summary>
    /// <returns>All tools.</returns>
    public IEnumerable<ToolBaseData> GetAllTools()
    {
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
    /// Copies the six components X, Y, Z, A, B and C into a new `Frame`.
    /// </summary>
    private Frame CreateFrame(IFrameTcpBaseReference reference)
    {
      return new Frame(reference.Frame.X, reference.Frame.Y, reference.Frame.Z,
                       reference.Frame.A, reference.Frame.B, reference.Frame.C);
    }

    private IDeviceController GetController(IAtomsServices atomsServices, string objectPath)
    {
      // Tries the archive file's parent first, then falls back to the object store, keyed by the
      // URI's original string.
      var uri = ExternalFilesUtilities.CreateArchiveFileUri(objectPath);

      var controller = ExternalFilesUtilities.GetArchiveFileParent(atomsServices, uri) as IDeviceController;
      if (controller == null)
      {
        controller = atomsServices.ObjectStore.ObjectManager.GetObject(uri.OriginalString) as IDeviceController;
      }

      return controller;
    }

    private void InitializeToolsAndBases(IToolBaseManagement toolBaseManagement, IDeviceController controller)
    {
      // Set from the reported counts rather than the largest index. For example, three tools
      // numbered 1, 2 and 5 give 3.
      this.HighestToolNumber = toolBaseManagement.GetToolsCount(controller);
      this.HighestBaseNumber = toolBaseManagement.GetBasesCount(controller);

      foreach (IFrameTcpBaseReference tool in toolBaseManagement.GetTools(controller))
      {
        // Entries are keyed by each reference's own index, so a repeated index keeps the last one.
        this.tools[tool.Index] = new ToolBaseData
                                 {
                                   Index = tool.Index,
                                   Name = tool.Name,
                                   Frame = this.CreateFrame(tool)
                                 };
      }

      foreach (IFrameTcpBaseReference @base in toolBaseManagement.GetBases(controller))
      {
        this.bases[@base.Index] = new ToolBaseData
                                  {
                                    Index = @base.Index,
                                    Name = @base.Name,
                                    Frame = this.CreateFrame(@base)
                                  };
      }
    }

    #endregion
  }
}
