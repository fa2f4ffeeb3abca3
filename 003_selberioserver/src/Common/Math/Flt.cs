/*
 * Float helpers for clamping, linear interpolation, and packing a value in [-1, 1] into a signed
 * byte and back.
 */
namespace MMO.Common.Mathv
{
	public static class Flt
	{
        public static float Clamp(float val, float minf, float maxf)
        {
            if (val < minf)
                return minf;

            if (val > maxf)
                return maxf;

            return val;
        }

        /// <summary>
        /// Amount 0 gives value1 and 1 gives value2; amount is not clamped, so values outside [0,
        /// 1] extrapolate.
        /// </summary>
        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }

        /// <summary>
        /// Positives divide by 127 and the rest by 128, so 127 maps to 1.0 and -128 to -1.0.
        /// </summary>
        public static float UnPackSByte(sbyte val)
        {
            if (val > 0)
            {
                return val / 127.0f;
            }

            return val / 128.0f;
        }

        /// <summary>
        /// Callers should pass [-1, 1]; no clamp is applied, and the cast truncates toward zero, so
        /// 0.5 becomes 63.
        /// </summary>
        public static sbyte PackSByte(float val)
        {
            if (val > 0)
            {
                return (sbyte)(val * 127.0f);
            }

            return (sbyte)(val * 128.0f);
        }
    }
}
