/*
 * Enumerates every index tuple of an array of any rank, starting from each dimension's lower
 * bound, with the last dimension changing fastest. GetAllIndices creates a resolver and yields
 * while MoveNext succeeds; MoveNext calls IncArray, which advances the indices like an odometer.
 * The same int[] instance is yielded every time and changed in place on the next step, so a caller
 * must use or copy it before advancing.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter
{
    public sealed class ArrayIndicesResolver
    {
        private readonly Array array;
        private readonly int endIndex;
        private readonly int[] indices;
        private int index;
        private bool complete;

        private ArrayIndicesResolver(Array array)
        {
            this.array = array;
            this.index = -1;
            this.endIndex = this.index + array.Length;
            this.indices = new int[array.Rank];
            int length = 1;
            for (int index = 0; index < array.Rank; ++index)
            {
                indices[index] = this.array.GetLowerBound(index);
                length *= array.GetLength(index);
            }
            // Starts the last index one below its lower bound, so the first increment in IncArray
            // lands on the first element.
            indices[indices.Length - 1] = indices[indices.Length - 1] - 1;
            // If any dimension has length zero, the product is zero and nothing is yielded.
            complete = length == 0;
        }

        public static IEnumerable<int[]> GetAllIndices(Array array)
        {
            var resolver = new ArrayIndicesResolver(array);
            while (resolver.MoveNext())
            {
                yield return resolver.indices;
            }
        }

        private void IncArray()
        {
            int rank = this.array.Rank;

            this.indices[rank - 1] += 1;
            for (int curDim = rank - 1; curDim >= 0; --curDim)
            {
                // Carries an overflow into the next outer dimension: for a zero-based 2x3 array,
                // [0,2] becomes [0,3], which exceeds bound 2, so it resets to [0,0] and then
                // becomes [1,0]; overflow in dimension 0 ends the enumeration.
                if (this.indices[curDim] > this.array.GetUpperBound(curDim))
                {
                    if (curDim == 0)
                    {
                        this.complete = true;
                    }
                    else
                    {
                        // reset the indices for the rest of the dimensions
                        for (int i = curDim; i < rank; ++i)
                        {
                            this.indices[i] = this.array.GetLowerBound(i);
                        }

                        // increment the index for the previous dimension
                        this.indices[curDim - 1]++;
                    }
                }
            }
        }

        private bool MoveNext()
        {
            if (this.complete)
            {
                this.index = this.endIndex;
                return false;
            }
            this.index++;
            IncArray();
            return !this.complete;
        }

    }
}
