using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor
{
  /// <summary>
  /// Erstellt die ProConOs.XML zur Kommunikation mit dem emulierten I/O-Adapter.<br/>
  /// Wird auch bei RoboTeam Simulation + Device ausgeführt, da für diese Konstellation ein JIGToemu aufgrund der JIG erstellt.
  /// </summary>
  internal class ProConOsTransformer : ITransformer<IDeviceController, IPlatformModel>
  {
    #region member variables

    private readonly ProConOsComponent component;

    #endregion

    #region constructors

    /// <summary>
    /// Ctor.
    /// </summary>
    /// <param name="component">Die dazugehörige Komponente.</param>
    [UseAsMockUp]
    internal ProConOsTransformer(ProConOsComponent component)
    {
      if (component == null)
      {
        throw new ArgumentNullException("component");
      }
      // The component's Site must already be set when the transformer is constructed, so a missing
      // Site fails here rather than later during code generation.
      if (component.Site == null)
      {
        throw new ArgumentException("The component.Site property is NULL!");
      }
      this.component = component;
    }

    #endregion

    #region public interface

    /// <summary>
    /// Erstellt die ProConOs.xml zur Kommunikation mit dem I/O-Adapter, wenn der VisualEditor vorhanden ist.
    /// </summary>
    public void Process([CanBeNull] IDeviceController controller, IPlatformModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException("model");
      }

      // A null controller is passed on as is; whether it counts as having the option is decided by
      // the component, and without a valid option nothing is written and no build result is added.
      if (!component.HasValidProConOsOption(controller))
      {
        return;
      }

      BuildProConOsXml(controller, model);
    }

    #endregion

    #region local functions

    /// <summary>
    /// Schreibt die exportierten XML-Daten in ein Zwischenergebnis.
    /// </summary>
    /// <remarks>
    /// Beschreibung der Datei: 8088B178-A404-436A-B61F-09B970A6C8D5
    /// </remarks>
    private void BuildProConOsXml(IDeviceController controller, IPlatformModel model)
    {
      // Path.GetTempFileName creates an empty file, so the FileMode.Open used when writing always
      // finds it; the same path then becomes the build result.
      string filePath = Path.GetTempFileName();
      try
      {
        ExternalFileManifest manifest = WriteProConOsXmlFile(controller, filePath);
        // The file is registered only after writing and disposal have finished, so the build
        // result always refers to a complete file.
        model.AddBuildResults(new List<IBuildResult>() { new BuildResult(true, filePath, manifest) });
      }
      catch (Exception)
      {
        // On any failure, including the plausibility error, the temp file is removed so no
        // orphaned file is left behind, and the original exception is rethrown unchanged.
        File.Delete(filePath);
        throw;
      }
    }

    private ExternalFileManifest WriteProConOsXmlFile(IDeviceController controller, string filePath)
    {
      using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Write))
      {
        using (IProConOsEditorViewModel viewModel = component.CreateViewModel(controller))
        {
          // Prüfen vor Code-Erstellung
          if (!viewModel.CheckPlausibility())
          {
            // die aktuell nicht plausiblen Felder wurden schon im CreateViewModel eingefärbt
            throw new LocalizableException(new MessageInfo()
            {
              MessageKey = "ProConOsEditor_PlausibilityErrorsOnCodeGeneration",
              MessageResource = "BelneVel.SignalConnection.KrcIoAdapter.Common",
              MessageArguments = new List<string> { controller.DisplayName }
            });
          }

          viewModel.WriteProConOsXml(stream);
          return viewModel.GetProConOsXmlManifest();
        }
      }
    }

    #endregion
  }
}
