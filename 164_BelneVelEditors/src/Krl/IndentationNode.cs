using System;
using System.Diagnostics;
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Krl2;

namespace BelneVel.Editors.Krl
{
	/// <summary>
	/// Represents one document line during reindentation, or the placeholder root when Line is
	/// null. IndentationModel fills Type and IndentDifference from the line text, links the nodes
	/// through Next and Previous in document order, and may point a closer at its opener through
	/// ReferenceNode. UsedIndent records the indent actually written, so referencing nodes can copy
	/// it.
	/// </summary>
	[DebuggerDisplay("{DisplayText}")]
	internal class IndentationNode
	{
		private string displayText;
		private bool isInvalid;
		[CanBeNull] private IndentationNode referenceNode;

		public IndentationNode([NotNull] TextDocument document, DocumentLine line)
		{
			Document = document ?? throw new ArgumentNullException(nameof(document));
			Line = line;
			Type = IndentationType.Unknown;
		}

		public string DisplayText
		{
			get
			{
				// The unindented text is read once and cached, so indent changes made later do not
				// alter what classification sees.
				if (displayText == null)
				{
					if (Line == null)
						displayText = "Root";
					else
					{
						var segment = DocumentUtilitites.GetLineWithoutIndent(Document, Line.LineNumber);
						displayText = Document.GetText(segment);
					}
				}

				return displayText;
			}
		}

		public TextDocument Document { get; }

		public int IndentDifference { get; set; }

		public bool IsFold => Type.HasFlagFast(IndentationType.Fold);

		public bool IsInvalid
		{
			// Invalidity is inherited one step through the reference: an ENDFOLD paired with an
			// invalidated FOLD reports invalid as well.
			get => isInvalid || (referenceNode != null && referenceNode.isInvalid);
			set => isInvalid = value;
		}

		public DocumentLine Line { get; }

		public IndentationNode Next { get; set; }

		public IndentationNode Previous { get; set; }

		[CanBeNull]
		public IndentationNode ReferenceNode
		{
			get => referenceNode;
			set
			{
				// A reference must be on the same or an earlier line, which ensures its UsedIndent
				// is already set when this node is indented.
				if (value != null && value.Line.LineNumber > Line.LineNumber)
					throw new ArgumentOutOfRangeException(nameof(ReferenceNode),
						"Only nodes that come before this on e can become a reference node.");
				referenceNode = value;
			}
		}

		public IndentationType Type { get; set; }

		public string UsedIndent { get; set; }

		public bool DecreasesIndent()
		{
			return Type.HasFlagFast(IndentationType.DecreasesIndent);
		}

		public bool IncreasesIndent()
		{
			return Type.HasFlagFast(IndentationType.IncreasesIndent);
		}

		public bool BelongsTo(IndentationNode potentialPartner)
		{
			if (potentialPartner == null)
				return false;

			// Direction bits are stripped, leaving the block kind, and any shared kind bit counts
			// as a match, so ENDIF belongs to both IF and ELSE.
			IndentationType indentationType = Type.RemoveIncreaseAndDecrease();
			return potentialPartner.Type.HasFlagFast(indentationType);
		}
	}
}
