/*
 * Checks FoldValueSetter's sync-comment helpers on a fold's comment text. It also checks which
 * statements the movement blob factory picks as start, defining statement and end. A sync mark
 * reads "Sync=<name> -> <group>" when appended. Removing it must leave single spaces between the
 * remaining words.
 */
using System.Collections.Generic;
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.CodeGeneration;
using BelneVel.Krl;
using Xunit;

namespace Technology.Tests
{
    public class RoboTeamSyncCommentTests
    {
        [Fact]
        public void SplineBlockSyncIsAppendedToACommentWithoutTailMarker()
        {
            var fold = new Fold { Comment = "SPLINE S1 Vel=2 m/s" };

            FoldValueSetter.AppendSyncComments(fold, "S1", "R1_R2", BlobTypes.SplineBlock);

            // For a spline block, the mark follows the existing comment after one space, with
            // nothing after the group name.
            Assert.Equal("SPLINE S1 Vel=2 m/s Sync=S1 -> R1_R2", fold.Comment);
        }

        [Fact]
        public void RemovingTheSyncMarkKeepsTheNeighbouringWordsApart()
        {
            var fold = new Fold { Comment = "SLIN P1 Sync=S1 Vel=2 m/s" };

            FoldValueSetter.RemoveSyncComments(fold);

            // Removing Sync=S1 from the middle must leave exactly one space between P1 and Vel.
            Assert.Equal("SLIN P1 Vel=2 m/s", fold.Comment);
        }

        [Fact]
        public void MovementBlobStartsAtTheFoldHoldingTheMovement()
        {
            var statements = new List<Statement>
            {
                new Fold { Comment = "OUT 1" },
                new StatementGeneral { Stuff = "$OUT[1]=TRUE" },
                new FoldEnd(),
                new Fold { Comment = "LIN P1 Vel=2 m/s CPDAT1 Tool[1] Base[0]" },
                new StatementGeneral { Stuff = "LIN XP1" },
                new FoldEnd(),
            };

            var blob = new MovementBlobFactory().GetBlob(statements);

            // The OUT fold comes first but holds no movement, so the blob starts at the LIN fold.
            // The LIN statement defines the blob and that fold's FoldEnd closes it.
            Assert.Same(statements[3], blob.BlobStartElement);
            Assert.Same(statements[4], blob.DefiningStatement);
            Assert.Same(statements[5], blob.BlobEndElement);
        }
    }
}
