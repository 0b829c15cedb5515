/*
 * Picks an index at random with probability proportional to its weight. It builds a table of
 * running totals scaled to end at 1, then binary-searches it with a uniform random value in [0,
 * 1]. PrecalculatedRandomW lets callers build the table once and reuse it.
 */
using UnityEngine;

namespace OBTAVEL
{
    public static class WeightedRandom
    {
        /// <summary>
        /// Weights {1, 3} give lookups {0.25, 1.0}, so index 0 covers 25% of the range and index 1
        /// the rest.
        /// </summary>
        public static float[] CalcLookups(float[] weights)
        {
            float sum = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                sum += weights[i];
            }

            float[] lookups = new float[weights.Length];
            for (int i = 0; i < weights.Length; i++)
            {
                lookups[i] = weights[i] / sum + (i == 0 ? 0 : lookups[i - 1]);
            }
            return lookups;
        }

        /// <summary>
        /// Returns the first index whose running total is at or above the needle; tables of one
        /// item or none return 0.
        /// </summary>
        static int binary_search(float needle, float[] lookups)
        {
            if (lookups.Length < 2)
            {
                return 0;
            }
            int A = lookups.Length - 1;
            int B = 0;
            int guess = 0;

            while (B < A)
            {
                guess = (A+B)/2;
                if (lookups[guess] < needle)
                    B = guess+1;
                else
                if (lookups[guess] > needle)
                    A = guess-1;
                else
                    return guess;
            }
            // Tracing 0.3 against {0.25, 1.0}: guess 0 is too low so B becomes 1, the loop ends
            // with B equal to A, and 1.0 is not below 0.3, so 1 is returned.
            if (B == A)
            {
                return lookups[B] < needle ? B+1 : B;
            }
            return guess;
        }

        public static int RandomW(float[] weights)
        {
            var lookups = CalcLookups(weights);

            return PrecalculatedRandomW(lookups);
        }

        /// <summary>
        /// Returns -1 for an empty table; a table built from one weight always yields 0.
        /// </summary>
        public static int PrecalculatedRandomW(float[] lookups)
        {
            if (lookups.Length > 0)
                return binary_search(Random.value, lookups);

            return -1;
        }
    }
}
