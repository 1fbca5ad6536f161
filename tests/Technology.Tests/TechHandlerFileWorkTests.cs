/*
 * Three checks of the technology handler's file helpers. The first is the inner text the fold
 * model gives for an outer fold. The second is the index ObservableDictionary reports when entries
 * are added. The third is how a legacy InlineFormOpenReasons value splits into its open action and
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;
using Xunit;

namespace Technology.Tests
{
    public class TechHandlerFileWorkTests
    {
        [Fact]
        public void InnerTextOfAFoldKeepsTheWholeNestedFold()
        {
            // The input lines are joined with \n, but InnerText comes back joined with
            // Environment.NewLine.
            FoldModel model = FoldModel.Create(new StringCodeReader(string.Join("\n",
                ";FOLD SPS",
                ";FOLD OUT 1", "$OUT[1]=TRUE", ";ENDFOLD",
                "WAIT SEC 0.5",
                ";ENDFOLD")));

            FoldModelFold outer = model.GetFoldByLineNumber(0);

            Assert.Equal(
                string.Join(Environment.NewLine, ";FOLD OUT 1", "$OUT[1]=TRUE", ";ENDFOLD", "WAIT SEC 0.5"),
                outer.InnerText);
        }

        [Fact]
        public void AddNotificationGivesThePositionOfTheNewEntry()
        {
            var parameters = new ObservableDictionary<string, string>();
            var indexes = new List<int>();
            parameters.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // NewStartingIndex is the position of the added entry, so three adds in order
                    // report 0, 1 and 2.
                    indexes.Add(e.NewStartingIndex);
                }
            };

            parameters.Add("Vel", "100");
            parameters.Add("Acc", "50");
            parameters.Add("Tool", "1");

            Assert.Equal(new[] { 0, 1, 2 }, indexes);
        }

        [Fact]
        public void LegacyValueForChangeByMigrationKeepsActionAndMigrationFlag()
        {
#pragma warning disable CS0618 // the legacy int values are what old providers still hand over
            // The value assigned from the legacy constant must still report a Change action opened
            // by migration, not by another provider.
            InlineFormOpenReasons reasons = InlineFormOpenReasons.ChangeExistingKrlFromMigration;

            Assert.Equal(OpenActions.Change, reasons.OpenAction);
            Assert.True(reasons.WasOpenedByMigration);
            Assert.False(reasons.WasOpenedByAnotherProvider);
            // Casting back to int gives the same legacy value, so nothing is lost in either
            // direction.
            Assert.Equal(InlineFormOpenReasons.ChangeExistingKrlFromMigration, (int)reasons);
#pragma warning restore CS0618
        }
    }
}
