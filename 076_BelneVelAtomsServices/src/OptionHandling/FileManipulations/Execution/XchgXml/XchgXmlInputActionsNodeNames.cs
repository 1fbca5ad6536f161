namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    /// <summary>
    /// A static class containing constants for the node names which are stored in the control.xml for XchgXml.
    /// </summary>
    public static class XchgXmlInputActionsNodeNames
    {
        /// <summary>
        /// Root node of the control.xml.
        /// </summary>
        public const string XchgXmlInput = "XchgXmlInput";

        /// <summary>
        /// Xml root node for an action.
        /// </summary>
        public const string Action = "action";

        /// <summary>
        /// Xml tag for the type of an action.
        /// </summary>
        public const string Identifier = "identifier";

        /// <summary>
        /// Xml tag for the path of a file to manipulate with the xchg tool.
        /// </summary>
        public const string Location = "location";

        /// <summary>
        /// Xml node tag for a xchg.xml node.
        /// </summary>
        public const string Node = "node";

        /// <summary>
        /// Xml node tag for action parameters.
        /// </summary>
        public const string Params = "params";

        /// <summary>
        /// Xml attribute tag for the path to the xml nodes in the file to manipulate by the xchg tool.
        /// </summary>
        public const string Path = "path";

        /// <summary>
        /// Xml node attribute tag for a xchg.xml node insert pos type.
        /// </summary>
        public const string Postype = "postype";

        /// <summary>
        /// Xml node attribute tag for an action.
        /// </summary>
        public const string Type = "type";

        /// <summary>
        /// Xml tag for values of manipulations done by the xchg tool.
        /// </summary>
        public const string Val = "val";
    }
}
