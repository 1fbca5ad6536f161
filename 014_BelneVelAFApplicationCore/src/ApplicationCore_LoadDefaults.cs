using Syritia.Components;
using Syritia.ComponentsImpl;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Chime;
using BelneVel.AFApplicationCore.Configuration;
using BelneVel.AFApplicationCore.ConfiguredObjectListMode;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.Contracts.DependencyInjection;
using BelneVel.AFApplicationCore.FindReplace;
using BelneVel.AFApplicationCore.MessageWindow;
using BelneVel.AFApplicationCore.PInvoke;
using BelneVel.AFApplicationCore.PluginLoader;
using BelneVel.AFApplicationCore.ProgressBar;
using BelneVel.AFApplicationCore.ProjectPathHandling;
using BelneVel.AFApplicationCore.ServiceLocation;
using BelneVel.AFApplicationCore.SingleInstance;
using BelneVel.AFApplicationCore.Statusbar;
using BelneVel.AFApplicationCore.UIImpl.WPF;
using BelneVel.AFApplicationCore.UIImpl.WPF.UserControls.FindReplace;
using BelneVel.BrisaLioFramework.Configuration;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Bitmaps;
using BelneVel.CoreUtil.Collections;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Utility;

namespace BelneVel.AFApplicationCore
{
}
