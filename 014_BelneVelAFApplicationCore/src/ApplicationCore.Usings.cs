using System.Collections.Concurrent;
using System.IO.Pipes;
using System.ServiceModel;
using Syritia.Components;
using Syritia.ComponentsImpl;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AFApplicationCore
{
}
