/*
 * Acts as a service factory. Each request for one of the known generator interfaces returns a new
 * implementation bound to this component. Types are matched by exact equality, so any other type,
 * including a derived interface, is passed to the base component.
 */
using System;
using Syritia.Components;
using BelneVel.ProjectGenerator.Implementation;

namespace BelneVel.ProjectGenerator
{
	public class ProjectGeneratorComponent : SyritiaComponent, IServiceProvider
	{
		public object GetService(Type service)
		{
			if (typeof(IActionListGenerator) == service)
			{
				return new ActionListGenerator(this);
			}
			if (typeof(IInputReaderProvider) == service)
			{
				return new InputReaderProvider(this);
			}
			if (typeof(IMappingReader) == service)
			{
				return new MappingReader(this);
			}
			if (typeof(IProjectBuilder) == service)
			{
				return new ProjectBuilder(this);
			}
			if (typeof(IParserProvider) == service)
			{
				return new ParserProvider(this);
			}
			if (typeof(IFileProvider) == service)
			{
				return new FileProvider(this);
			}
			if (typeof(IExternalFileHelper) == service)
			{
				return new ExternalFileHelper(this);
			}
			return base.GetService(service);
		}
	}
}
