using System;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.UiAnim
{
    // An effect played on a text when it changes
    public abstract class TextChangeEffect : ScriptableObject
    {
        public abstract void Play(Text source);
    }

    // A range to pick a value from
    [Serializable]
    public struct RangedFloat
    {
        public float minValue;
        public float maxValue;

        public float GetRandom()
        {
            return UnityEngine.Random.Range(minValue, maxValue);
        }
    }

    // The limits of a RangedFloat in the inspector
    [AttributeUsage(AttributeTargets.Field)]
    public class MinMaxRangeAttribute : Attribute
    {
        public float Min { get; private set; }
        public float Max { get; private set; }

        public MinMaxRangeAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
