namespace BelneVel.Contracts.OptionPackage
{
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// Represents the result for an option list retrieval request.
    /// </summary>
    [MessageContract]
    public class GetOptionsResult
    {
        /// <summary>
        /// Gets or sets the installed option list.
        /// </summary>
        [MessageBodyMember]
        public IList<FullOptionData> Options { get; set; }
    }
}
