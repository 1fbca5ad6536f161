/*
 * Returns a display label for a Controller or Machine: the first non-blank identifying string,
 * else the caller's default.
 */
using JetBrains.Annotations;
using Landalia.Projector.Model;
using System;

namespace Landalia.Projector.Logic
{
	static class ControllerExtension
	{
		internal static string GetNameOrDefault(
			[NotNull] this Controller controller,
			string defaultValue = null)
		{
			if (controller == null)
			{
				throw new ArgumentNullException(nameof(controller));
			}

			// Order is Id, Name, then ControllerType; whitespace-only counts as blank, so an Id of
			// "  " falls through to Name.
			if (!string.IsNullOrWhiteSpace(controller.Id))
			{
				return controller.Id;
			}

			if (!string.IsNullOrWhiteSpace(controller.Name))
			{
				return controller.Name;
			}

			if (!string.IsNullOrWhiteSpace(controller.ControllerType))
			{
				return controller.ControllerType;
			}

			// The default is null unless supplied.
			return defaultValue;
		}

		internal static string GetNameOrDefault(
			[NotNull] this Machine machine,
			string defaultValue = null)
		{
			if (machine == null)
			{
				throw new ArgumentNullException(nameof(machine));
			}

			// Machines check only Id, then Name.
			if (!string.IsNullOrWhiteSpace(machine.Id))
			{
				return machine.Id;
			}

			if (!string.IsNullOrWhiteSpace(machine.Name))
			{
				return machine.Name;
			}

			return defaultValue;
		}
	}
}
