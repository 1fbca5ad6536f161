/*
 * Builds a binary configuration file. It creates an instance of the supplied document-object-model
 * type as an IBinConfigurationDom, initializes it with the generation context and target, and
 * returns the bytes it produces.
 */
namespace BelneVel.SignalConnection.XmlGeneration.Providers
{
	using System;
	using BelneVel.SignalConnection.Common;
	using BelneVel.SignalConnection.XmlGeneration.Configuration;

	public class BinProvider : IConfigurationProvider
	{
		public byte[] Build(IXmlGenerationContext context, Type documentObjectModel, object configurationFile, SerializableDictionary configuredParameters, object target)
		{
			IBinConfigurationDom rlt = ApplicationHelper.InstanciateClass<IBinConfigurationDom>(documentObjectModel);
			// FileContent is read only after Initialize, so the content is produced from this
			// context and target.
			rlt.Initialize(context, target);

			return rlt.FileContent;
		}
	}
}
