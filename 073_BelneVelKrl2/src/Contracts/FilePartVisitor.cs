namespace BelneVel.Krl2.Contracts
{
   /// <summary>
   ///    Default implementation of a <see cref="IFilePartVisitor" />.
   /// </summary>
   public abstract class FilePartVisitor : IFilePartVisitor
   {
      #region Implementation of IFilePartVisitor

      /// <summary>
      ///    Visits the specified <paramref name="function" /> .
      /// </summary>
      /// <param name="function">The function to visit.</param>
      public virtual void VisitFunction(IKrlFunction function)
      {
         // Every specific visit forwards to VisitFilePart, which does nothing here, so a subclass
         // that overrides only VisitFilePart sees every part kind.
         this.VisitFilePart(function);
      }


      /// <summary>
      ///    Visits the declarationlist.
      /// </summary>
      /// <param name="declarationList">The declarationlist.</param>
      public virtual void VisitDeclarationList(IDeclarationList declarationList)
      {
         // An override of a specific method that doesn't call the base method stops that kind of
         // part from reaching VisitFilePart.
         this.VisitFilePart(declarationList);
      }


      /// <summary>
      ///    Visits the comment.
      /// </summary>
      /// <param name="comment">The comment.</param>
      public virtual void VisitComment(IFilePartComment comment)
      {
         this.VisitFilePart(comment);
      }


      /// <summary>
      ///    Visits the fold.
      /// </summary>
      /// <param name="fold">The fold.</param>
      public virtual void VisitFold(IFilePartFold fold)
      {
         // Folds and their end markers are visited separately, so code that pairs them has to keep
         // its own state between the two calls.
         this.VisitFilePart(fold);
      }


      /// <summary>
      ///    Visits the endfold.
      /// </summary>
      /// <param name="endFold">The fold.</param>
      public virtual void VisitEndFold(IFilePartFoldEnd endFold)
      {
         this.VisitFilePart(endFold);
      }


      /// <summary>
      ///    Visits the access file header.
      /// </summary>
      /// <param name="fileHeaderAccess">The access file header.</param>
      public virtual void VisitAccessHeader(IKrlFileHeaderAccess fileHeaderAccess)
      {
         // The five header kinds follow the same route; there is no shared header hook between
         // them and VisitFilePart.
         this.VisitFilePart(fileHeaderAccess);
      }


      /// <summary>
      ///    Visits the user file header.
      /// </summary>
      /// <param name="fileHeaderUser">The user file header.</param>
      public virtual void VisitUserHeader(IKrlFileHeaderUser fileHeaderUser)
      {
         this.VisitFilePart(fileHeaderUser);
      }


      /// <summary>
      ///    Visits the parameter file header.
      /// </summary>
      /// <param name="fileHeaderParameter">The parameter file header.</param>
      public virtual void VisitParameterHeader(IKrlFileHeaderParameter fileHeaderParameter)
      {
         this.VisitFilePart(fileHeaderParameter);
      }


      /// <summary>
      ///    Visits the comment file header.
      /// </summary>
      /// <param name="fileHeaderComment">The comment file header.</param>
      public virtual void VisitCommentHeader(IKrlFileHeaderComment fileHeaderComment)
      {
         this.VisitFilePart(fileHeaderComment);
      }


      /// <summary>
      ///    Visits the minorrevision file header.
      /// </summary>
      /// <param name="fileHeaderMinorRevision">The minorrevision file header.</param>
      public virtual void VisitMinorRevisionHeader(IKrlFileHeaderMinorRevision fileHeaderMinorRevision)
      {
         this.VisitFilePart(fileHeaderMinorRevision);
      }


      /// <summary>
      ///    Visits the specified file part.
      /// </summary>
      /// <param name="filePart">The file part to visit.</param>
      public virtual void VisitFilePart(IKrlFilePart filePart)
      {
      }


      #endregion
   }
}
