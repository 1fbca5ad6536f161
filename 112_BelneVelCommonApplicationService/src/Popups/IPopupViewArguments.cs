/*
 * Arguments handed to a popup view: named parameters, the input control, a way to raise custom
 * events, and a write-only closing result.
 */
using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.Popups {
  public interface IPopupViewArguments {
    IDictionary<string, object> ParameterMap { get; }

    void FireCustomEvent(object eventData);

    object ClosingResults { set; }

    IInputControl InputControl { get; }
  }
}
