/*
 * Pairs one primary KRL statement with a sequence of statements; ITechnology.GetImportHandler
 * takes it.
 */
using BelneVel.Krl2.Contracts;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.ExpertTechnologies
{
	public interface IKrlContext
	{
		IKrlStatement PrimaryStatement { get; }
		IEnumerable<IKrlStatement> Statements { get; }
	}
}
