/*
 * Keeps one shared random generator and draws floats from a closed range in steps of 0.001.
 */
using System;

namespace Belmebex.GlobalUtil
{
	public class UtilRandom
	{
		public static int Seed = 0; // Standaard wordt een random-generator met Ticks geinstantieerd

        private static UtilRandom _singleInstance;

		private Random _random;
        public Random Random
        {
            get{ return _random; }
        }

        public static UtilRandom GetInstance()
        {
            if(_singleInstance == null)
            {
                _singleInstance = new UtilRandom(Seed);
            }
            return _singleInstance;
        }

		public UtilRandom(int seed)
		{
			//Seed random-generator
			if(seed == 0)
			{
				_random = new Random();
			}
			else
			{
				_random = new Random(seed);
			}
		}

		public float Next(float lowFloat, float highFloat)
		{
			float powerOf = 1000;
			
			// Works in steps of 0.001: 0.25 to 0.75 becomes 250 to 750. Adding 1 to highInt makes
			// the upper end inclusive for Random.Next, and the clamps keep float rounding inside
			// the range.
			int lowInt = (int) Math.Round(lowFloat*powerOf);
			int highInt = (int) Math.Round(highFloat*powerOf);

			int randomInt = _random.Next(lowInt, highInt + 1);
			
			float randomFloat = randomInt / powerOf;
            if(randomFloat < lowFloat)
			{
				randomFloat = lowFloat;
			}
            if(randomFloat > highFloat)
			{
				randomFloat = highFloat;
			}

			return randomFloat;
		}
    }
}
