/*
 * Supplies extra tree-node content: it returns no content items at all, and one reference-marker
 * description for each position statement node, while other nodes get none.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Tree;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyExtender
{
	[Export(typeof(IAdditionalNodeContentProvider))]
	public class ReferencePositionExtender : IAdditionalNodeContentProvider
	{
		public int Priority => 0;

		public IEnumerable<IAdditionalNodeContent> GetAdditionalContents(INamed node)
		{
			return new List<IAdditionalNodeContent>();
		}

		public IEnumerable<IAdditionalNodeDescription> GetAdditionalDescriptions(INamed node)
		{
			if (node is ILanviTixPositionStatement statement)
			{
				// Each enumeration creates a new description that holds its own subscriptions
				// until it is disposed.
				yield return new AdditionalReferencePointNodeDescription(statement);
			}
		}
	}
}
