using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Tree
{
	/// <summary>
	/// Provides global access to registered <see cref="IAdditionalNodeContentProvider"/> instances by converting them into
	/// <see cref="ITreeExtension"/> instances.
	/// </summary>
	/// <remarks>Tree extensions are evaluated for every node in the program tree.</remarks>
	[Export(typeof(ITreeExtender))]
	public class AdditionalNodeContentProviderTreeExtender : ITreeExtender
	{
		/// <summary>
		/// The provider list is copied once, so providers composed after construction are not seen.
		/// </summary>
		private readonly List<IAdditionalNodeContentProvider>
			additionalNodeContentProviders;

		/// <summary>
		/// Initializes a new instance of the <see cref="AdditionalNodeContentProviderTreeExtender"/> class.
		/// </summary>
		/// <param name="additionalNodeContentProviders">Represents the list of <see cref="IAdditionalNodeContentProvider"/> to register.</param>
		[ImportingConstructor]
		public AdditionalNodeContentProviderTreeExtender(
			[ImportMany] IEnumerable<IAdditionalNodeContentProvider>
				additionalNodeContentProviders)
		{
			this.additionalNodeContentProviders =
				additionalNodeContentProviders.ToList();
		}

		/// <inheritdoc/>
		public IEnumerable<ITreeExtension> CreateTreeExtensions(
			ITreeExtenderContext context)
		{
			// A new wrapper is made for every provider on each call, so no extension state is
			// shared between trees.
			foreach (var provider in additionalNodeContentProviders)
			{
				yield return new
					AdditionalNodeContentProviderTreeExtension(provider);
			}
		}

		private class AdditionalNodeContentProviderTreeExtension :
			ITreeExtension
		{
			private readonly IAdditionalNodeContentProvider original;

			private bool disposed;

			public AdditionalNodeContentProviderTreeExtension(
				IAdditionalNodeContentProvider original)
			{
				this.original = original;
			}

			public int Priority => original.Priority;

			public void Dispose()
			{
				Dispose(disposing: true);
				GC.SuppressFinalize(this);
			}

			public void AddNode(ITreeExtensionContext context)
			{
				// Nodes whose source is not INamed get no extra content or descriptions.
				if (context.Node.Source is not INamed namedSource)
				{
					return;
				}

				var additionalContents =
					original.GetAdditionalContents(namedSource);
				if (additionalContents != null)
				{
					foreach (var content in additionalContents)
					{
						context.AddContent(content);
					}
				}

				// GetAdditionalDescriptions is called twice, once for the null check and once for
				// the loop, so the provider must return the same result both times.
				if (original.GetAdditionalDescriptions(namedSource) != null)
				{
					foreach (var description in original.GetAdditionalDescriptions(namedSource))
					{
						context.AddDescription(description);
					}
				}
			}

			/// <summary>
			/// Content added in AddNode is not removed here; it is up to the context to clean it
			/// up.
			/// </summary>
			public void RemoveNode(IExtensibleNode node)
			{
			}

			protected virtual void Dispose(bool disposing)
			{
				disposed = true;
			}
		}
	}
}
