/*
 * Static random helpers built on Unity's Random: a percent chance, a uniform pick from an array,
 * an average over repeated samples, and a weighted pick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex
{
    public class MathUtil : MonoBehaviour
    {

        /// <summary>
        /// The int overload of Random.Range excludes its upper bound, so it gives 0 to 99. A
        /// percent of 30 succeeds for 30 of those 100 values, 0 never succeeds, and 100 or more
        /// always succeeds.
        /// </summary>
        public static bool Percent(int percent)
        {
            return Random.Range(0, 100) < percent;
        }

        public static T GetRandomValue<T>(params T[] array)
        {
            return array[UnityEngine.Random.Range(0, array.Length)];
        }

        public static float PercentCalcualate(System.Func<float> func, int time)
        {
            float result = 0;
            for (int i = 0; i < time; i++)
            {
                result += func();
            }
            return result / time;
        }

        /// <summary>
        /// Dictionary keys act as weights. With keys 20 and 80, a roll of 50 skips the first key
        /// (50 is not below 20, so it becomes 30) and returns the second value, because 30 is below
        /// 80. An empty dictionary returns default.
        /// </summary>
        public static T GetRandomValueByPercent<T>(Dictionary<int, T> dict)
        {
            int totalPercent = 0;
            foreach (var key in dict.Keys)
            {
                totalPercent += key;
            }
            int random = Random.Range(0, totalPercent);
            foreach (var key in dict.Keys)
            {
                if (random < key)
                {
                    return dict[key];
                }
                random -= key;
            }
            return default(T);
        }
    }
}
