/*
 * Caveman opponent on a millisecond budget, with strength 5. The shared base constructor calls
 * CreateEngine once, and the Caveman engine then handles each search and each stop.
 */
using Belmebex.AI_Shared;
using Belmebex.Game;

namespace Belmebex.AI_Opponents.Caveman
{
	public class BestMoveCalculatorTimeBased : AI_Opponents.BestMoveCalculatorTimeBased
	{
		public BestMoveCalculatorTimeBased(int milliSecondsPerMove, int dummy)
			: base(milliSecondsPerMove, dummy)
		{
		}

		public override string Description
		{
			get
			{
				return "Caveman";
			}
		}

		public override int AlgorithmStrength
		{
			get
			{
				return 5;
			}
		}

		protected override Engines.Base CreateEngine()
		{
			return Engines.Base.Create_Caveman();
		}
	}
}
