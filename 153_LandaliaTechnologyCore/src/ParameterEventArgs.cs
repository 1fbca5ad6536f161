/*
 * Carries a parameter, its container and the full name the container computes for it. Handled
 * latches: once a listener sets it true, later false assignments leave it true.
 */
using System;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
	public class ParameterEventArgs : EventArgs
	{
		private bool handled;

		public ParameterEventArgs([NotNull]ICommandParameter parameter, [CanBeNull] IParameterContainer container)
		{
			Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
			Container = container;
			ParameterFullName = container.GetFullName(parameter);
		}

		public ICommandParameter Parameter { get; }

		public IParameterContainer Container { get; }

		public string ParameterFullName { get; }

		public bool Handled
		{
			get => handled;
			set => handled |= value;
		}
	}
}
