/*
 * Links a KRL model manager as Source to an editor manager as Target. When the base mediator calls
 * OnRun, it subscribes OnModelChanged to the source's ModelChanged event.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.EditorsAdapter.Common.EditorHandling;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Mediators
{
  public partial class KrlModelManagerMediator : ServiceEventMediatorGeneric<IKrlModelManager, IEditorManager>
  {
    protected IDispatcher Dispatcher { get; private set; }
    public KrlModelManagerMediator([NotNull] IKrlModelManager source, [NotNull] IEditorManager target, IDispatcher dispatcher)
      : base(source, target)
    {
      Dispatcher = dispatcher;
    }

    protected override void OnRun()
    {
      Source.ModelChanged += OnModelChanged;
    }
  }
}
