/*
 * Turns a ConnectionDescription back into a live IConnectionTarget by resolving its type name and
 * letting the container build the instance. It then passes the connection string to Initialize.
 */
using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Connections
{
  public class TargetFactory : IConnetionTargetFactory
  {
    private readonly IContainer container;

    [InjectionConstructor]
    public TargetFactory(IContainer container)
    {
      this.container = container;
    }

    public TargetFactory()
      : this(new Container())
    {
    }

    public IConnectionTarget CreateTarget(ConnectionDescription connectionDescription)
    {
      var target = this.CreateTarget(connectionDescription.Type);
      if (target == null)
      {
        return null;
      }

      target.Initialize(connectionDescription.ConnectionString);
      return target;
    }

    [CanBeNull]
    internal IConnectionTarget CreateTarget(string typeString)
    {
      // Without an assembly qualifier in the name, Type.GetType searches only the calling assembly
      // and the core library. An unresolved name yields null rather than throwing, and so does a
      // built object that is not an IConnectionTarget.
      var type = Type.GetType(typeString);
      if (type == null)
      {
        return null;
      }

      return this.container.Create(type) as IConnectionTarget;
    }
  }
}
