/*
 * Main window services: whether the window is active for a given activation kind, whether desktop
 * access is allowed and when that changes, and session changes. It also exposes the main content,
 * takes auxiliary display providers, holds an invisible root for hosting elements, and hit-tests
 * simulated keys at a point.
 */
using System;
using System.Windows;
using BelneVel.Common.LogicalDisplays;

namespace BelneVel.Common.ApplicationServices.MainWindow {
  public interface IMainWindow {
    bool IsWindowActive(ActivationKind kind);

    bool IsDesktopAccessAllowed { get; }

    event EventHandler IsDesktopAccessAllowedChanged;

    event EventHandler<WtsSessionChangedEventArgs> WtsSessionChanged;

    UIElement MainContent { get; }

    void AddAuxillaryDisplayProvider(ILogicalDisplayProvider provider);

    void AddToInvisibleRoot(UIElement element);

    bool RemoveFromInvisibleRoot(UIElement element);

    bool IsSimulatedKeyHit(Point position);
  }
}
