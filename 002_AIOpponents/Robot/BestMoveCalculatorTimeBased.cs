/*
 * Robot opponent on a millisecond budget, with strength 7. The shared base constructor calls
 * CreateEngine once, and the Robot engine then handles every search and stop.
 */
using Belmebex.AI_Shared;
using Belmebex.Game;

namespace Belmebex.AI_Opponents.Robot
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
				return "Robot";
			}
		}

		public override int AlgorithmStrength
		{
			get
			{
				return 7;
			}
		}

		protected override Engines.Base CreateEngine()
		{
			return Engines.Base.Create_Robot();
		}
	}
}
