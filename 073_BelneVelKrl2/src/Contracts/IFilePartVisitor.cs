namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An IFilePartVisitor provides all functionalities to visit all file parts of
    /// a KRL data file.
    /// </summary>
    public interface IFilePartVisitor
    {
        /// <summary>
        /// Called when a header access statement should be visited.
        /// </summary>
        /// <param name="fileHeaderAccess">The header fileHeaderAccess.</param>
        void VisitAccessHeader(IKrlFileHeaderAccess fileHeaderAccess);

        /// <summary>
        /// Called when a filePartComment should be visited.
        /// </summary>
        /// <param name="comment">The filePartComment.</param>
        void VisitComment(IFilePartComment comment);

        /// <summary>
        /// Called when a header filePartComment should be visited.
        /// </summary>
        /// <param name="fileHeaderComment">The header filePartComment.</param>
        void VisitCommentHeader(IKrlFileHeaderComment fileHeaderComment);

        /// <summary>
        /// Called when a DeclarationList should be visited.
        /// </summary>
        /// <param name="declarationList">The DeclarationList.</param>
        void VisitDeclarationList(IDeclarationList declarationList);

        /// <summary>
        /// Called when an end fold expression should be visited.
        /// </summary>
        /// <param name="endFold">The end fold expression.</param>
        void VisitEndFold(IFilePartFoldEnd endFold);

        /// <summary>
        /// Called when a fold expression should be visited.
        /// </summary>
        /// <param name="fold">The fold expression.</param>
        void VisitFold(IFilePartFold fold);

        /// <summary>
        /// Called when a function should be visited.
        /// </summary>
        /// <param name="function">The function.</param>
        void VisitFunction(IKrlFunction function);

        /// <summary>
        /// Called when a minor revision header should be visited.
        /// </summary>
        /// <param name="fileHeaderMinorRevision">The minor revision header.</param>
        void VisitMinorRevisionHeader(IKrlFileHeaderMinorRevision fileHeaderMinorRevision);

        /// <summary>
        /// Called when a parameter header should be visited.
        /// </summary>
        /// <param name="fileHeaderParameter">The header parameter.</param>
        void VisitParameterHeader(IKrlFileHeaderParameter fileHeaderParameter);

        /// <summary>
        /// Called when a user header should be visited.
        /// </summary>
        /// <param name="fileHeaderUser">The user header.</param>
        void VisitUserHeader(IKrlFileHeaderUser fileHeaderUser);
    }
}
