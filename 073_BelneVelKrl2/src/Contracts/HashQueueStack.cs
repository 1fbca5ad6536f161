using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BelneVel.Krl2.Annotations;


namespace BelneVel.Krl2.Contracts
{
   /// <summary>
   ///    Stack and queue combination without duplicates.
   /// </summary>
   /// <typeparam name="T">The specific type which has to provide proper basic equality.</typeparam>
   [DebuggerDisplay("Count = {Count}")]
   public class HashQueueStack<T> : IEnumerable<T>
   {
      /// <summary>
      /// One list serves as both stack and queue: its first node is the top of the stack and the
      /// head of the queue. It is also the lock object. Membership is found by a linear scan with
      /// Comparer, so Enqueue, Push, Contains and Remove cost O(n).
      /// </summary>
      private readonly LinkedList<T> linkedList = new LinkedList<T>();

      /// <summary>
      ///    Initializes a new instance of the <see cref="HashQueueStack{T}" /> class.
      /// </summary>
      public HashQueueStack([CanBeNull] IEqualityComparer<T> comparer)
      {
         // A null comparer falls back to default equality.
         this.Comparer = comparer ?? EqualityComparer<T>.Default;
      }


      /// <summary>
      ///    Initializes a new instance of the <see cref="HashQueueStack{T}" /> class.
      /// </summary>
      public HashQueueStack() : this(EqualityComparer<T>.Default)
      {
      }
      #region Implementation of IEnumerable

      /// <summary>
      ///    Returns an enumerator that iterates through the collection.
      /// </summary>
      /// <returns>An enumerator that can be used to iterate through the collection.</returns>
      public IEnumerator<T> GetEnumerator()
      {
         lock (this.linkedList)
         {
            // A snapshot is taken under the lock, so the enumeration is unaffected by later
            // changes, and the caller may change the collection while iterating.
            return this.linkedList.ToList().GetEnumerator();
         }
      }


      IEnumerator IEnumerable.GetEnumerator()
      {
         return this.GetEnumerator();
      }


      #endregion

      /// <summary>
      ///    Gets the number of elements in the stack and queue.
      /// </summary>
      public int Count
      {
         get
         {
            lock (this.linkedList)
            {
               return this.linkedList.Count;
            }
         }
      }


      /// <summary>
      ///    Gets the equality comparer used for this  <seealso cref="HashQueueStack{T}" />.
      /// </summary>
      protected IEqualityComparer<T> Comparer { get; }


      /// <summary>
      ///    Removes all elements from the stack and queue.
      /// </summary>
      public void Clear()
      {
         lock (this.linkedList)
         {
            this.linkedList.Clear();
         }
      }


      /// <summary>
      ///    Determines whether an <paramref name="value" /> is in stack and queue.
      /// </summary>
      /// <param name="value">The value to locate in the stack and queue.  The value can be <c>null</c>.</param>
      /// <returns>
      ///    <c>true</c> if <paramref name="value" /> is found in the stack and queue; otherwise, <c>false</c>.
      /// </returns>
      public bool Contains(T value)
      {
         lock (this.linkedList)
         {
            // The check uses Comparer, not the list's default equality.
            return this.linkedList.Contains(value, this.Comparer);
         }
      }


      /// <summary>
      ///    Pushes an element into the queue of the stack.
      /// </summary>
      /// <remarks>
      ///    Elements already in the stack or queue will <b>not</b> be added again.
      /// </remarks>
      /// <param name="value">The object to enqueue. The value can be <c>null</c>.</param>
      /// <seealso cref="HashQueueStack{T}.Push" />
      public void Enqueue(T value)
      {
         lock (this.linkedList)
         {
            // Enqueuing an element that is already present does nothing and leaves it where it is,
            // unlike Push, which moves it to the top.
            if (this.linkedList.Any(item => this.Comparer.Equals(item, value)))
               return;

            this.linkedList.AddLast(value);
         }
      }


      /// <summary>
      ///    Returns the object at the top of the <see cref="HashQueueStack{T}" /> without removing it.
      /// </summary>
      /// <returns>The object at the top of the <see cref="HashQueueStack{T}" />.</returns>
      /// <exception cref="InvalidOperationException">The <see cref="HashQueueStack{T}" /> is empty.</exception>
      /// <seealso cref="HashQueueStack{T}.Take" />
      public T Peek()
      {
         lock (this.linkedList)
         {
            if (this.linkedList.Count == 0)
               throw new InvalidOperationException("The HashQueueStack is empty.");

            // Peek and Take both read the first node, so pushed items come out first, newest
            // first, and queued items follow in arrival order. For example, Enqueue A, Enqueue B,
            // Push C gives C, A, B.
            return this.linkedList.First.Value;
         }
      }


      /// <summary>
      ///    Inserts an element directly on top of the stack.
      /// </summary>
      /// <remarks>
      ///    Elements already in the stack or queue will be placed directly at the top of the stack.
      /// </remarks>
      /// <param name="element"></param>
      public void Push(T element)
      {
         lock (this.linkedList)
         {
            foreach (T value in this.linkedList)
            {
               if (this.Comparer.Equals(value, element))
               {
                  this.linkedList.Remove(value);
                  // Leaving the loop right after removing is required, because the list changed
                  // under the enumerator.
                  break;
               }
            }

            // A re-pushed element ends up on top exactly once.
            this.linkedList.AddFirst(element);
         }
      }


      /// <summary>
      ///    Removes the first occurrence of a specific object from the stack and queue.
      /// </summary>
      /// <remarks>Removing an element also means removing it from the stack and queue!.</remarks>
      /// <param name="value">The value to remove from the stack and queue. The value can be <c>null</c>.</param>
      /// <returns>
      ///    <c>true</c> if <paramref name="value" /> is successfully removed; otherwise, <c>false</c>. This method also returns
      ///    false if <paramref name="value" /> was not found in the stack and queue.
      /// </returns>
      public bool Remove(T value)
      {
         lock (this.linkedList)
         {
            foreach (T cur in this.linkedList)
            {
               if (this.Comparer.Equals(cur, value))
                  return this.linkedList.Remove(cur);
            }

            return false;
         }
      }


      /// <summary>
      ///    Removes and returns the object at the beginning of the <see cref="HashQueueStack{T}" />.
      /// </summary>
      /// <returns>The object at the beggining of the <see cref="HashQueueStack{T}" />.</returns>
      /// <exception cref="InvalidOperationException">The <see cref="HashQueueStack{T}" /> is empty.</exception>
      public T Take()
      {
         lock (this.linkedList)
         {
            if (this.linkedList.Count == 0)
               throw new InvalidOperationException("The HashQueueStack is empty.");

            T value = this.linkedList.First.Value;
            this.linkedList.RemoveFirst();
            return value;
         }
      }


      /// <summary>
      ///    Removes and returns the object at the beginning of the <see cref="HashQueueStack{T}" />.
      /// </summary>
      /// <param name="value">
      ///    Then returned object at the beggining of the <see cref="HashQueueStack{T}" /> otherwise the default
      ///    value of <typeparamref name="T" />.
      /// </param>
      /// <returns>
      ///    <c>true</c> when the queue wasn't empty, otherwise <c>false</c>.
      /// </returns>
      public bool TryTake(out T value)
      {
         lock (this.linkedList)
         {
            if (this.linkedList.Count == 0)
            {
               // An empty collection gives default(T) and false instead of an exception.
               value = default(T);
               return false;
            }

            value = this.linkedList.First.Value;
            this.linkedList.RemoveFirst();
            return true;
         }
      }
   }
}
