using System;
using System.Xml.Serialization;


namespace BelneVel.Common.XmlResources.Model
{
	/// <summary>
	/// Description of a module entry parameter, possibly translated into other languages.
	/// </summary>
	public class ParameterInfoElement : ContentElementBase
	{
		#region Instance fields

		/// <summary>
		/// -1 marks "no index attribute read"; the parent entry rejects such elements when it maps
		/// them.
		/// </summary>
		private int index = -1;

		#endregion

		#region Instance construction

		/// <summary>
		/// Creates a <see cref="ParameterInfoElement"/> instance.
		/// </summary>
		public ParameterInfoElement()
		{
		}

		/// <summary>
		/// Creates a <see cref="ParameterInfoElement"/> instance.
		/// </summary>
		/// <param name="index">
		/// The parameter index.
		/// </param>
		/// <param name="languageCode">
		/// The language code of this parameterInfo's content.
		/// </param>
		public ParameterInfoElement(int index, string languageCode)
			: base(languageCode)
		{
			// Negative indexes are rejected here, but the Index setter used by the serializer does
			// not check, so the entry validates them again.
			if (index < 0)
			{
				throw new ArgumentException("index");
			}

			this.index = index;
		}

		#endregion

		#region Instance data

		/// <summary>
		/// Gets or sets the index of this parameterInfo's entry.
		/// </summary>
		/// <value>
		/// An <see cref="int"/> containing the index of this parameterInfo's entry.
		/// </value>
		[XmlAttribute(@"index")]
		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		#endregion
	}
}
