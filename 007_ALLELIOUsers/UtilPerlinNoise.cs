/*
 * Deterministic 2D value noise. For a grid point it sums several octaves of a seeded hash, each
 * with higher frequency and half the amplitude. It then normalizes by the total amplitude weight
 * and shifts the result into the requested range. The weight sum per recursion count is computed
 * once and kept in a static array. Uniform2 turns a coordinate pair into a number roughly in (0,
 * 1] through two modular multiplications.
 */
using System;

namespace Belmebex.GlobalUtil
{
    public class UtilPerlinNoise
    {
        #region Members Static

        private static double[] _amplitudeDownScale;

		#endregion

		#region Constructors

		private UtilPerlinNoise()
		{
		}

        static UtilPerlinNoise()
        {
            _amplitudeDownScale = new double[100];
            for (int i = 0; i < _amplitudeDownScale.Length; i++)
            {
                // double.MinValue marks a recursion count whose weight sum is not yet computed;
                // recursionCount must stay within 0..99.
                _amplitudeDownScale[i] = double.MinValue;
            }
        }

		#endregion

        /// <param name="recursionCount">Probably around 3 is best.</param>
        /// <param name="freq">Probably around 0,1 is best. (grass)</param>
        public static int PerlinNoiseCalcNoise2(int arg1, int arg2, int maxamplitudeNeg, int maxamplitudePos, int recursionCount, double freq)
        {
            // nech je neg < pos
            if (maxamplitudeNeg > maxamplitudePos)
            {
                int temp = maxamplitudeNeg;
                maxamplitudeNeg = maxamplitudePos;
                maxamplitudePos = temp;
            }

            int maxamplitude = maxamplitudePos - maxamplitudeNeg;

            double ret = 0;
            double _frequencyHowMuchSteeperPerStep = 1.6f;

            // downScale ... obvezno zmanjsaj siljenje v vrhove (posredovanje glazbe...)
            double _amplitudeHowMuchLowerPerStep = 0.5;

            double amp = maxamplitude;

            /////////
            // preprocessing !!!
            double amplitudeDownScale = _amplitudeDownScale[recursionCount];
            // Weights are 1, 0.5, 0.25, ...; for recursionCount 3 the sum is 1.75. The cache is
            // filled even when the amplitude is zero.
            if (amplitudeDownScale < -Double.Epsilon)
            {
                amplitudeDownScale = 0;
                double iterateAmp = 1;
                for (int i = 1; i <= recursionCount; i++)
                {
                    amplitudeDownScale += iterateAmp;
                    iterateAmp *= _amplitudeHowMuchLowerPerStep;
                }

                _amplitudeDownScale[recursionCount] = amplitudeDownScale;
            }





            // skip the rest...
            if (amp == 0) return 0;


            for (int i = 1; i <= recursionCount; i++)
            {
                // Coordinates are scaled and rounded, so with freq 0.1 runs of about ten
                // neighbouring args share one value in the first octave.
                ret += Uniform2((long)System.Math.Round(arg1 * freq), (long)System.Math.Round(arg2 * freq)) * amp;

                freq *= _frequencyHowMuchSteeperPerStep;
                amp *= _amplitudeHowMuchLowerPerStep;
            }

            // downScaleing
            ret /= _amplitudeDownScale[recursionCount];

            // After dividing by the weight sum, ret stays within 0..maxamplitude as long as each
            // octave value is at most 1, so adding the lower bound lands it in the requested
            // range.
            ret += maxamplitudeNeg;

            return (int)System.Math.Round(ret);
        }

        private static float Noise1d(int x)
        {
            int n = (x << 13) ^ x;
            float n2 = (float)(1.0 - (unchecked((int)((((n * ((n * n * 15731) + 789221)) + 1376312589) & int.MaxValue))) / 1073741824.0));
            return n2;
        }

        public static double Uniform2(long arg1, long arg2)
        {
            long m1 = 2147483563L;
            long m2 = 2147483399L;
            // Each call is one step s = b*s mod m by Schrage's method; the constants satisfy a = m
            // div b and c = m mod b (53668*40014 + 12211 = m1), which keeps products within long.
            MODMULT(53668L, 40014L, 12211L, m1, ref arg1);
            MODMULT(52774L, 40692L, 3791L, m2, ref arg2);
            long n = arg1 - arg2;
            if (n < 1L)
            {
                n += 2147483562L;
            }
            return n * 4.65661305956E-10;
        }

        private static void MODMULT(long a, long b, long c, long m, ref long s)
        {
            long k = s / a;
            s = b * (s - a * k) - c * k;
            if (s < 0L)
                s = s + m;
        }
    }
}
