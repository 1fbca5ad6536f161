using System.Collections.Concurrent;
using System.IO.Pipes;
using System.ServiceModel;
using Syritia.Components;
using Syritia.ComponentsImpl;
using Syritia.UIFramework;
using Syritia.UIFramework.Events;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.PInvoke;
using BelneVel.AFApplicationCore.UIImpl.WPF;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.EventArgs;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Utility;

namespace BelneVel.AFApplicationCore
{
}
