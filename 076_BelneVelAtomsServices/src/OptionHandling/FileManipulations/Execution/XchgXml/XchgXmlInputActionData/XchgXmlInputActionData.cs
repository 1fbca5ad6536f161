namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData
{
    /// <summary>
    /// Enum for xchg xml action possibilities.
    /// </summary>
    public enum XmlInputActionType
    {
        /// <summary>
        /// Action to change the value of a node.
        /// </summary>
        ChangeVal = 0,

        /// <summary>
        /// Action to remove a node.
        /// </summary>
        RemoveNode = 1,

        /// <summary>
        /// Action to insert a node.
        /// </summary>
        InsertNode = 2,

        /// <summary>
        /// Action to insert an attribute value in a node.
        /// </summary>
        InsertAttribute = 3
    }

    /// <summary>
    /// Position type for inserting a node.
    /// </summary>
    public enum XmlInsertNodeActionPosType
    {
        /// <summary>
        /// After node.
        /// </summary>
        After = 0,

        /// <summary>
        /// Before node.
        /// </summary>
        Before = 1,

        /// <summary>
        /// As last node.
        /// </summary>
        Last = 2,

        /// <summary>
        /// As first node.
        /// </summary>
        First = 3
    }
}
