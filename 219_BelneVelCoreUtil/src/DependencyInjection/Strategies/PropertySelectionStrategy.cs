namespace BelneVel.CoreUtil.DependencyInjection.Strategies
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Chooses the properties of a type the container injects.
    /// </summary>
    public abstract class PropertySelectionStrategy
    {
        public abstract IEnumerable<PropertyInfo> SelectProperties(Type type);
    }
}
