/*
 * A list that hands out its items one at a time in shuffled order, wrapping round, and reshuffles
 * only when its size has changed by more than one since the last shuffle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OBTAVEL.Utility
{
    [System.Serializable]
    public class RandomList<T> : List<T>
    {
        public int index { get; private set; }

        public RandomList(int capacity = 0) : base(capacity) {}

        /// <summary>
        /// -3 is at least 4 away from any non-empty count, so the first Get always shuffles;
        /// ForceShuffle resets it to force a reshuffle.
        /// </summary>
        private int last_shuffled = -3;

        public T Get()
        {
            if (this.Count == 0)
            {
                return default(T);
            }

            // A change of one item, such as 5 to 6, keeps the current order; 5 to 7 reshuffles.
            if (System.Math.Abs(last_shuffled - this.Count) > 1)
            {
                this.Shuffle(false);
                last_shuffled = this.Count;
                index = 0;
            }

            // The index is advanced before reading, so the first item after a shuffle comes from
            // index 1 and index 0 comes last in each round.
            index = (index + 1) % this.Count;
            
            return this[index];
        }

        public void ForceShuffle()
        {
            last_shuffled = -3;
        }
    }
}
