/*
 * A MEF-exported teach snapper handler that listens for SnapperChangedMessage on the event
 * aggregator. When the line-set snapper becomes active, it records that name in TeachProperties,
 * enables its LineSnapResultHandler and sets the primitive snap flags so that only edges are on.
 * UpdateSnapper copies the teach action's properties onto the shared primitive snapper and adds
 * the result handler to it once, disabled until the activation message arrives.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements.Snappers
{
  [Export(typeof(ITeachActionSnapperHandler))]
  public partial class PrimitiveLineSnapperHandler : ITeachActionSnapperHandler, IHandle<SnapperChangedMessage>
  {
    public static readonly string LineSnapperName = "LineSetSnapper";
    /// <summary>
    /// Each instance owns one result handler. UpdateSnapper adds it to the snapper's list, and
    /// ActiveSnapperChanged toggles its IsEnabled flag.
    /// </summary>
    private readonly LineSnapResultHandler lineSnapResultHandler = new LineSnapResultHandler();

    private IEventAggregator _eventAggregator;

    /// <summary>
    /// The aggregator is resolved from IoC on first access and reused after that.
    /// </summary>
    private IEventAggregator EventAggregator
    {
      get
      {
        this._eventAggregator = this._eventAggregator ?? IoC.Get<IEventAggregator>();
        return this._eventAggregator;
      }
    }
	
    public PrimitiveLineSnapperHandler()
    {
      // Removing any earlier subscription of this instance before subscribing again avoids
      // registering it twice.
      this.EventAggregator.Unsubscribe(this);
      this.EventAggregator.Subscribe(this);
    }

    public void Handle(SnapperChangedMessage message)
    {
      // A null message gives a null name, which is treated like any other snapper and disables the
      // handler.
      ActiveSnapperChanged(message?.NewSnapperName);
    }
    
    private void ActiveSnapperChanged(string newName)
    {
      if (newName == LineSnapperName)
      {
        TeachProperties.Instance.ActiveSnapper = newName;
        this.lineSnapResultHandler.IsEnabled = true;
        // First throws InvalidOperationException if a named property is missing. The four
        // assignments turn focus highlight, faces and frames off and edges on.
        TeachProperties.Instance.Properties.Keys.First((IProperty p) => p.Name == TeachProperties.PrimitiveSnapIsFocusHighlightEnabled).Value = false;
        TeachProperties.Instance.Properties.Keys.First((IProperty p) => p.Name == TeachProperties.PrimitiveSnapOnEdges).Value = true;
        TeachProperties.Instance.Properties.Keys.First((IProperty p) => p.Name == TeachProperties.PrimitiveSnapOnFaces).Value = false;
        TeachProperties.Instance.Properties.Keys.First((IProperty p) => p.Name == TeachProperties.PrimitiveSnapOnFrames).Value = false;
      }
      else if (this.lineSnapResultHandler.IsEnabled)
      {
        this.lineSnapResultHandler.IsEnabled = false;
      }
    }

    public string Description => string.Empty;
    public string DisplayName => Resources.TeachActionView_LineSetSnapper;
    public IPathSnapper Snapper => IoC.Get<SnapperAccess>().PrimitiveSnapper;
    public string SnapperName => LineSnapperName;

    public void UpdateSnapper(IList<IProperty> actionProperties)
    {
      IPrimitiveSnapper primitiveSnapper = TeachActionSnapperSelectionHelper.CheckPrimitiveSnapperReference(this.Snapper);

      // Each lookup throws if the named property is missing, and each cast needs the exact boxed
      // type, for example a double for step size.
      primitiveSnapper.AppendMode = (AppendMode)actionProperties.First(p => p.Name == TeachProperties.SnapperAppendMode).Value;
      primitiveSnapper.StepSize = (double)actionProperties.First(p => p.Name == TeachProperties.EdgeStepSizeName).Value;
      primitiveSnapper.IsFocusHighlightEnabled = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapIsFocusHighlightEnabled).Value;
      primitiveSnapper.SnapOnEdges = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapOnEdges).Value;
      primitiveSnapper.SnapOnFaces = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapOnFaces).Value;
      primitiveSnapper.SnapOnFrames = (bool)actionProperties.First(p => p.Name == TeachProperties.PrimitiveSnapOnFrames).Value;
      primitiveSnapper.AngleThreshold = (double)actionProperties.First(p => p.Name == TeachProperties.EdgeAngleThresholdName).Value;
      // The Contains check keeps repeated updates from adding the handler more than once. It is
      // disabled on first add, so it acts only after a message selects the line snapper.
      if (!primitiveSnapper.ResultHandler.SnapResultHandlers.Contains(this.lineSnapResultHandler))
      {
        primitiveSnapper.ResultHandler.SnapResultHandlers.Add(this.lineSnapResultHandler);
        this.lineSnapResultHandler.IsEnabled = false;
      }
    }
  }
}
