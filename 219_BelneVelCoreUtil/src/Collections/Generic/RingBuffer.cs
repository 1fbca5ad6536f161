namespace BelneVel.CoreUtil.Collections.Generic
{
    using System.Collections.Generic;

    /// <summary>
    /// Keeps the last items added, up to its capacity; the oldest is dropped first.
    /// </summary>
    public class RingBuffer<T>
    {
        private readonly T[] items;
        private int next;
        private int count;

        public RingBuffer(int capacity)
        {
            this.items = new T[capacity];
        }

        /// <summary>
        /// How many items were added in all (the number of the newest item).
        /// </summary>
        public uint CurrentActionIndex { get; private set; }

        public void Add(T item)
        {
            this.CurrentActionIndex++;
            if (this.items.Length == 0)
            {
                return;
            }

            this.items[this.next] = item;
            this.next = (this.next + 1) % this.items.Length;
            if (this.count < this.items.Length)
            {
                this.count++;
            }
        }

        /// <summary>
        /// The items held, oldest first.
        /// </summary>
        public List<T> GetAll()
        {
            var result = new List<T>(this.count);
            var start = (this.next - this.count + this.items.Length) % System.Math.Max(this.items.Length, 1);
            for (var i = 0; i < this.count; i++)
            {
                result.Add(this.items[(start + i) % this.items.Length]);
            }

            return result;
        }
    }
}
