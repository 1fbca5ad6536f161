using System;


namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// Contains information about payloads that are linked to tools and vice versa.
    /// </summary>
    public class LinkedObject
    {
        /// <summary>
        /// Contains the payload/tool picture
        /// </summary>
        public object Image { get; set; }

        /// <summary>
        /// Contains the payload/tool name
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Contains the OwnerController name
        /// </summary>
        public String OwnerControllerName { get; set; }

        /// <summary>
        /// Contains the OwnerController picture as ImageSource
        /// </summary>
        public object OwnerImage { get; set; }

        /// <summary>
        /// Contains the OwnerName. Owner Mother for Payloads
        /// and Owner Robcs RV/TV for Tool
        /// </summary>
        public String OwnerName { get; set; }
    }
}
