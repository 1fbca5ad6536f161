/*
 * List helpers for option errors and instructions: one keeps only the three incompatibility error
 * types, the others append instructions while skipping any whose option identifier is already in
 * the list.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.AtomsServices.OptionHandling
{
	public static class OptionInstructionExtensions
	{
		public static IEnumerable<OptionError> WhereOnlyDependencyErrors(
			this IEnumerable<OptionError> instructions)
		{
			return
				instructions.Where(message =>
					message.OptionErrorType == OptionErrorType.OptionIsIncompatible
					|| message.OptionErrorType == OptionErrorType.OptionIsExplicitIncompatible
					|| message.OptionErrorType == OptionErrorType.DependentOptionIsIncompatible
				).ToList();
		}

		public static void AddActionMessagesIfNotContainsOptionIdentifier(
			this IList<OptionInstruction> optionInstructions,
			IEnumerable<OptionInstruction> instructionsToAdd)
		{
			// This projection is lazy and re-reads the list for each candidate, so an instruction
			// added earlier in the loop blocks a later one with the same identifier, and the first
			// occurrence wins.
			var optionMessageIdentifier = optionInstructions.Select(om => om.OptionIdentifier);
			foreach (var message in instructionsToAdd.Where(message => !optionMessageIdentifier.Contains(message.OptionIdentifier)))
			{
				optionInstructions.Add(message);
			}
		}

		public static void AddActionMessagesIfNotContainsOptionIdentifier(
			this IList<OptionInstruction> optionInstructions,
			OptionInstruction messageToAdd)
		{
			if (!optionInstructions.Select(om => om.OptionIdentifier).Contains(messageToAdd.OptionIdentifier))
			{
				optionInstructions.Add(messageToAdd);
			}
		}
	}
}
