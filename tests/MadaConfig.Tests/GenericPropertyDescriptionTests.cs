using System;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;
using Xunit;

namespace MadaConfig.Tests
{
    public class GenericPropertyDescriptionTests
    {
        /// <summary>
        /// Restoring a value from the controller back into the model (the KRC and WorkVisual back-to-model contexts)
        /// writes the value and reports success, as any other context does.
        /// </summary>
        [Theory]
        [InlineData(EnvironmentInfo.KrcBackToModel)]
        [InlineData(EnvironmentInfo.WoVBackToModel)]
        public void SetValueInARestoreContextWritesTheValueAndReportsSuccess(EnvironmentInfo environment)
        {
            int stored = 0;
            var property = new GenericPropertyDescription<int>(() => stored, value => stored = value);

            Assert.True(property.SetValue(new ParsingEnvironmentContext("KrcHforKrr", new Version(8, 6), environment, "Robot"), 5));
            Assert.Equal(5, stored);
        }
    }
}
