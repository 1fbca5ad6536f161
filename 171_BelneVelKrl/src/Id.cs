using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl
{
    /// <summary>
    /// Represents an ID definition. ID definition always consists of a name and an array, that are in most cases empty.
    /// </summary>
    public class Id : KrlElement
    {
        #region Constructors (3)

        /// <summary>
        /// Basic parameterless constructor.
        /// </summary>
        public Id()
        {
            Indices = new List<int>();
        }

        /// <summary>
        /// Defines basic name.
        /// </summary>
        public Id(string name)
        {
            Name = name;
            Indices = new List<int>();
        }

        public Id(string name, Module module)
        {
            Module = module;
            Name = name;
            Indices = new List<int>();
        }

        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// Basically checks if there are any indices in the <see cref="Indices"/> int array.
        /// </summary>
        public bool IsArrayAccess
        {
            get { return Indices.Count > 0; }
        }

        public List<int> Indices { get; set; }

        /// <summary>
        /// Represents the name of the defined ID.
        /// </summary>
        public string Name { get; set; }

        #endregion Properties

        #region Methods (9)

        // Public Methods (9) 

        /// <summary>
        /// Outputs the data as equivalent KRL string representation.
        /// </summary>
        /// <returns></returns>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder(Name);
            if (Indices.Count > 0)
            {
                sb.Append("[");
                bool first = true;
                foreach (var index in Indices)
                {
                    if (first)
                    {
                        // A zero index is left blank, so [0,5] renders as "[,5]" and [0] as "[]".
                        if (index != 0)
                        {
                            sb.Append(index);
                        }
                        first = false;
                    }
                    else
                    {
                        sb.Append(",");
                        if (index != 0)
                        {
                            sb.Append(index);
                        }
                    }
                }
                sb.Append("]");
            }
            return sb.ToString();
        }

        public void AddIndices(params int[] indices)
        {
            for (int i = 0; i < indices.GetLength(0); ++i)
            {
                Indices.Add(indices[i]);
            }
        }

        public void AddIndex(int value)
        {
            Indices.Add(value);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException unless the slot already exists.
        /// </summary>
        public void SetIndex(int index, int value)
        {
            Indices[index] = value;
        }

        public int GetIndex(int i)
        {
            return Indices[i];
        }


        /// <summary>
        /// Overwrites existing slots in order and never grows the list, so passing more values than
        /// exist throws.
        /// </summary>
        public void SetIndices(params int[] indices)
        {
            for (int i = 0; i < indices.GetLength(0); ++i)
            {
                Indices[i] = indices[i];
            }
        }

        #endregion Methods
    }
}
