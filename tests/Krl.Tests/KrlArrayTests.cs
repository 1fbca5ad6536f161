/*
 * Tests KrlArray from the interpreter's memory. Its indices start at 1, a char array reads back as
 * its text, and a clone holds structure elements of its own.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using Xunit;

namespace Krl.Tests
{
    public class KrlArrayTests
    {
        [Fact]
        public void TwoDimensionalCharArrayReadsAsItsCharacters()
        {
            var array = new KrlArray(typeof(char?), 2, 2);
            array.SetValue('A', 1, 1);
            array.SetValue('B', 2, 2);

            // Only the two set cells give characters; the two unset cells add nothing to the text.
            Assert.Equal("AB", array.ToString());
        }

        [Fact]
        public void SettingAStructureInACloneLeavesTheOriginal()
        {
            var start = new Frame();
            start.SetValue("X", 1.0);
            // start is the value each element begins with, so original element 1 reads X = 1.0.
            var original = new KrlArray(null, typeof(object), start, 2);
            var copy = (KrlArray)original.Clone();
            var frame = new Frame();
            frame.SetValue("X", 5.0);

            // Replacing element 1 of the copy must not write through to element 1 of the original.
            copy.SetValue(frame, 1);

            Assert.Equal(5.0, ((IStructure)copy.GetValue(1)).GetValue<double>("X"));
            Assert.Equal(1.0, ((IStructure)original.GetValue(1)).GetValue<double>("X"));
        }
    }
}
