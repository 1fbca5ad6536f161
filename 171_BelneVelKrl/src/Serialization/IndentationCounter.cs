/*
 * Tracks a nesting depth and turns it into leading spaces for serialized KRL text. Up and Down
 * move the depth, and GetIndentation emits Count times BlankCount spaces, so callers pair Up and
 * Down around nested output.
 */
using System;
using System.Linq;
using System.Text;

namespace BelneVel.Krl.Serialization
{
    public class IndentationCounter
    {

        /// <summary>
        /// Defaults to three spaces per level.
        /// </summary>
        public IndentationCounter() :
            this(3)
        {
        }
        public IndentationCounter(int counter)
        {
            this.BlankCount = counter;
        }

        public void Up()
        {
            Count++;
        }
        public void Down()
        {
            // Clamps at zero so an extra Down never gives a negative depth.
            if (Count > 0)
                Count--;
        }

        public int Count
        {
            get;
            private set;
        }
        public int BlankCount
        {
            get;
            set;
        }

        public String GetIndentation()
        {
            StringBuilder sb = new StringBuilder();
            // Count 2 with BlankCount 3 gives six spaces; Count 0 gives an empty string.
            for (int i = 0; i < Count; i++)
            {
                for (int j = 0; j < BlankCount; j++)
                {
                    sb.Append(" ");
                }
            }
            return sb.ToString();
        }
        public String GetLineBreakAndIndentation()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine();
            sb.Append(GetIndentation());
            return sb.ToString();

        }
    }

}
