/*
 * Keeps the last length values appended, dropping the oldest when full, and averages them on
 * demand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    public class DataStatistics
    {
        private Queue<float> floatQueue;
        private int queueLength;

        public DataStatistics(int length)
        {
            queueLength = length;
            floatQueue = new Queue<float>();
        }

        public void Append(float value)
        {
            if (floatQueue.Count >= queueLength)
            {
                floatQueue.Dequeue();
            }
            floatQueue.Enqueue(value);
        }

        public void Clear()
        {
            floatQueue.Clear();
        }

        /// <summary>
        /// Example with length 3: appending 1, 2, 3, 4 leaves 2, 3, 4 and the average is 3. An
        /// empty queue returns 0 instead of dividing.
        /// </summary>
        public float Average()
        {
            float result = 0;
            foreach (var elem in floatQueue)
            {
                result += elem;
            }
            if (floatQueue.Count > 0)
            {
                result /= floatQueue.Count;
            }
            return result;
        }
    }
}
