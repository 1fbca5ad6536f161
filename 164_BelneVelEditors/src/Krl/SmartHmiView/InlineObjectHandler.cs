/*
 * Inline-object callbacks for fold titles: confirming and cancelling both just clear the fold
 * element factory's ActiveSection, so neither outcome keeps anything.
 */
using System.Windows;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl.Folding;

namespace BelneVel.Editors.Krl.SmartHmiView
{
  class InlineObjectHandler : IInlineObject
  {
    private readonly FoldElementFactory factory;

    public InlineObjectHandler(FoldElementFactory factory)
    {
      this.factory = factory;
    }

    public void Confirm()
    {
      factory.ActiveSection = null;
    }

    public void Cancel()
    {
      factory.ActiveSection = null;
    }
  }
}
