/*
 * Turns a newline or comment token into model content that depends on its parent. The token can
 * become a trailing comment on an element started on the same line, a switch comment, a spline
 * entry, a declaration, a statement, or a file part of a SRC or DAT file. GetItemFromTree
 * classifies the text as a fold start, a fold end or a plain comment and builds the matching type
 * supplied through its generic arguments. Items it returns become the parent for anything beneath
 * the token.
 */
using System;
using System.Linq;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerNewline : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      KrlElement krlElemnt = parent as KrlElement;
      // A token on the same line the element was parsed from is a trailing comment. Text after a
      // leading semicolon is stored as that comment, and any other text stores nothing.
      if (parent is ICommentedItem && krlElemnt != null && tree.Line == krlElemnt.ParsedFromLine)
      {//Newline after other token on same line --> decl, expr, instruct ...
        if (tree.Text.StartsWith(";"))
        {
          ((ICommentedItem)parent).Comment = NormalizeComment(tree.Text.Substring(1));
        }
        return null;
      }

      Switch swtch = parent as Switch;
      if (swtch != null)
      {
        // Every token under a Switch is kept as a switch comment, with its first character
        // removed.
        swtch.SwitchComments.Add(NormalizeComment(tree.Text.Substring(1)));
        return null;
      }
      Spline spline = parent as Spline;
      if (spline != null)
      {
        SplineEntry item = ModelTransformerNewline.GetItemFromTree<SplineEntry, SplEntryFold, SplEntryFoldEnd, SplEntryComment>(tree);
        spline.Entries.Add(item);
        return item;
      }

      SplinePtp splPtp = parent as SplinePtp;
      if (splPtp != null)
      {
        SplineEntry item = ModelTransformerNewline.GetItemFromTree<SplineEntry, SplEntryFold, SplEntryFoldEnd, SplEntryComment>(tree);
        splPtp.Entries.Add(item);
        return item;
      }

      DeclarationList declList = parent as DeclarationList;
      if (declList != null)
      {
        var declaration = ModelTransformerNewline.GetItemFromTree<Declaration, DeclarationFold, DeclarationFoldEnd, DeclarationEmptyLine>(tree);
        declList.AddDeclaration(declaration);
        return declaration;
      }
      IStatementContainer statementContainer = parent as IStatementContainer;
      if (statementContainer != null)
      {
        Statement item = ModelTransformerNewline.GetItemFromTree<Statement, Fold, FoldEnd, EmptyLine>(tree);
        statementContainer.AddStatement(item);
        return item;
      }
      Src src = parent as Src;
      if (src != null)
      {
        FilePart item = GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);
        // The last file part decides placement: a comment on the line where the last Function ends
        // becomes the comment of that END line.
        var lastPart = src.LastOrDefault();
        if (lastPart != null)
        {
          Function f = lastPart as Function;
          if (f != null && f.End != null && f.EndLine == tree.Line)
          {
            f.End.Comment = NormalizeComment(tree.Text.Substring(1));
          }
        }
        // The item is added only when the last part ends on a different line, which keeps a
        // trailing comment from also being listed as its own file part. The item is returned
        // either way.
        if (lastPart == null || lastPart.ParsedToLine != tree.Line)
          src.Add(item);
        return item;
      }

      Dat dat = parent as Dat;
      if (dat != null)
      {
        FilePart item = ModelTransformerNewline.GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);
        var lastPart = dat.LastOrDefault();

        // The same rule applies to DAT files, without the END-line handling.
        if (lastPart == null || lastPart.ParsedToLine != tree.Line)
        {
          dat.Add(item);
        }
        return item;
      }

      return base.Transform(tree, parent);
    }

    /// <summary>
    /// Picks one of three types from the token text. A token starting with ;fold or ;endfold, in
    /// any case, creates the fold or end-fold type with the rest of the text as its normalized
    /// comment, and anything else creates the comment type. For ";FOLD Move", the comment becomes
    /// "Move" once the single leading space is dropped.
    /// </summary>
    internal static TResult GetItemFromTree<TResult, TFoldType, TEndFoldType, TCommentType>(CommonTree tree)
      where TFoldType : ICommentedItem, TResult, new()
      where TEndFoldType : ICommentedItem, TResult, new()
      where TCommentType : ICommentedItem, TResult, new()

    {
      TResult result;

      string comment;
      if (tree.Text.ToLowerInvariant().StartsWith(";fold"))
      {//fold
       //split away ";fold"
        comment = tree.Text.Substring(5);
        if (comment.StartsWith(" "))
        {
          comment = comment.Substring(1);
        }
        result = new TFoldType();
        ((ICommentedItem)result).Comment = NormalizeComment(comment);
      }
      else if (tree.Text.ToLowerInvariant().StartsWith(";endfold"))
      {//endfold
       //split away ";endfold"
        comment = tree.Text.Substring(8);
        if (comment.StartsWith(" "))
        {
          comment = comment.Substring(1);
        }
        result = new TEndFoldType();
        ((ICommentedItem)result).Comment = NormalizeComment(comment);

      }
      else
      {//just a comment
        result = new TCommentType();
        //split away ;
        comment = NormalizeComment(tree.Text.Substring(1));
        // When nothing remains after the semicolon and normalization, Comment stays unset.
        if (comment.Length > 0)
        {
          ((ICommentedItem)result).Comment = comment;
        }
      }
      return result;
    }
  }
}
