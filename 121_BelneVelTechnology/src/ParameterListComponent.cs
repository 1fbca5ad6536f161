using System;
using Syritia.Components;
using BelneVel.Common.KfdXml.ParameterLists;

namespace BelneVel.Technology
{
    /// <summary>
    /// Offers the application's one parameter list service (<see cref="IParameterList"/>): the inline forms show their
    /// parameter lists in it, and the view manager opens its view (<c>ParameterListView</c>) over it.
    /// </summary>
    public class ParameterListComponent : SyritiaComponent, IServiceProvider
    {
        private readonly ParamListViewModel parameterList = new ParamListViewModel();

        public new object GetService(Type serviceType)
        {
            if (serviceType == typeof(IParameterList) || serviceType == typeof(ParamListViewModel))
            {
                return parameterList;
            }

            return base.GetService(serviceType);
        }
    }
}
