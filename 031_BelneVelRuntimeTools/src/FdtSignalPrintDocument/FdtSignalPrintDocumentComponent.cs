/*
 * Offers a printable field bus signal document for the currently active device controller. Each
 * service is resolved on first use and then cached. GetPrintableDocuments builds an XML generation
 * context from those services, collects the signals through it, and wraps them in a container
 * document. The container exposes a signal list and a second child document built from the same
 * signals. If the controller is not the active one, or if collecting the signals fails or finds
 * none, no document is offered.
 */
namespace BelneVel.RuntimeTools.FdtSignalPrintDocument
{
  using Syritia.Components;
  using Syritia.Fdt.Container;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.UIFramework;
  using BelneVel.Atoms.Device;
  using BelneVel.Interfaces.PrintManager;
  using BelneVel.SignalConnection.Common;
  using BelneVel.SignalConnection.XmlGeneration.Providers;
  using System;
  using System.Collections.Generic;
  using System.IO;

  public class FdtSignalPrintDocumentComponent : SyritiaComponent, IPrintableDocumentsProvider
  {
    private IUIFramework2 uiFramework;
    /// <summary>
    /// The cache is filled only when GetService returns a non-null value; a null result is
    /// requested again on the next access.
    /// </summary>
    private IUIFramework2 UIFramework => uiFramework ?? (uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2)));

    private IDeviceController ActiveDeviceController
    {
      get
      {
        // Looked up on every access, so it always reflects the controller active at that moment.
        var activeContext = UIFramework.GetContext("BelneVel.ActiveDeviceController");
        if (activeContext == null)
          return null;

        return activeContext.Value as IDeviceController;
      }
    }

    private IXmlGenerationService xmlGenerationService;
    private IXmlGenerationService XmlGenerationService => xmlGenerationService ??
      (xmlGenerationService = (IXmlGenerationService)GetService(typeof(IXmlGenerationService)));

    private ISyritiaFdtContainer fdtContainer;
    private ISyritiaFdtContainer FdtContainer => fdtContainer ??
      (fdtContainer = (ISyritiaFdtContainer)GetService(typeof(ISyritiaFdtContainer)));

    private ISignalConnection signalConnectionService;
    private ISignalConnection SignalConnectionService => signalConnectionService ??
      (signalConnectionService = (ISignalConnection)GetService(typeof(ISignalConnection)));

    private IMpMediator mpMediator;
    private IMpMediator MpMediator => mpMediator ??
      (mpMediator = (IMpMediator)GetService(typeof(IMpMediator)));

    /// <summary>
    /// Implements method from IPrintableDocumentsProvider.
    /// </summary>
    public IEnumerable<IPrintableDocument> GetPrintableDocuments(IDomainObject context, params object[] parameters)
    {
      var deController = context as IDeviceController;
      // Reference comparison: only the controller that is active right now gets a document, even
      // if another one is passed in.
      if (deController == null || deController != this.ActiveDeviceController)
        yield break;

      List<FdtSignal> signals = null;
      try
      {
        var xmlGeneratinContext = new Context();
        // Messages produced while building the context go to the "CodeGeneration" log.
        var mll = ((IMessageLogs2)GetService(typeof(IMessageLogs2))).GetMessageLog(@"CodeGeneration");
        // Init receives all services before signals are read from the context.
        xmlGeneratinContext.Init(ActiveDeviceController, SignalConnectionService, FdtContainer, MpMediator, XmlGenerationService, mll);
        signals = FdtSignal.Create(xmlGeneratinContext);
        // Returning nothing at all means the print manager shows no entry for a device without
        // field bus signals.
        if (signals.Count == 0)
          yield break;
      }
      catch
      { }

      // signals is still null only if an exception was thrown before FdtSignal.Create returned.
      // The empty catch discards that exception, so failure also yields no document.
      if (signals == null)
        yield break;

      // Runs lazily, when the caller enumerates the result.
      yield return new FdtSignalsDocument(signals);
    }
  }

  /// <summary>
  /// Groups the two field bus child documents under one display name and icon; it holds no
  /// printable content itself.
  /// </summary>
  class FdtSignalsDocument : IPrintableDocument
  {
    private readonly List<FdtSignal> signals;

    public FdtSignalsDocument(List<FdtSignal> signals)
    {
      this.signals = signals;
    }

    /// <summary>
    /// German display text meaning "field bus signals".
    /// </summary>
    public String DisplayName { get => @"Feldbussignale"; }

    // Don't print this one
    public System.Windows.Documents.FlowDocument Document { get; private set; }

    /// <summary>
    /// Built on first access and then reused. Both children share the same signal list, which
    /// neither of them modifies.
    /// </summary>
    private List<IPrintableDocument> documents;
    public IEnumerable<IPrintableDocument> Documents
    {
      get
      {
        if (documents == null)
        {
          documents = new List<IPrintableDocument>();
          documents.Add(new FdtSignalsDocument1(signals));
          documents.Add(new FdtSignalsDocument2(signals));
        }
        return documents;
      }
    }

    /// <summary>
    /// Nothing in this class assigns Title, PrintHeaderAndFooter or IsAppendix, so they stay null
    /// and false.
    /// </summary>
    public String Title { get; private set; }

    public bool PrintHeaderAndFooter { get; private set; }

    public bool IsAppendix { get; private set; }

    private System.Windows.Media.Imaging.BitmapSource icon;
    /// <summary>
    /// The icon is loaded from the assembly's embedded resources on first access and cached
    /// afterwards.
    /// </summary>
    public System.Windows.Media.Imaging.BitmapSource Icon => icon ?? (icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/BelneVel.RuntimeTools;component/FdtSignalPrintDocument/Images/hex.ico")));
  }
}
