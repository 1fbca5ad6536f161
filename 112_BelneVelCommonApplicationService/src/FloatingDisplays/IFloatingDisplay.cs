/*
 * Settings of a floating display: the keys that close it, its parameters, and a relayout that can
 * try to keep its position.
 */
using System;

namespace BelneVel.Common.ApplicationServices.FloatingDisplays {
  public interface IFloatingDisplay {
    ClosingKeys CloseOnKeyMode { get; set; }

    FloatingDisplayParameters Parameters { get; set; }

    void UpdateLayout(Boolean tryKeepPosition);
  }
}
