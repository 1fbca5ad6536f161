using System.ServiceModel;
using JetBrains.Annotations;

namespace BelneVel.AFApplicationCore
{
}
