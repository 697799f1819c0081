/*
 * Barbarian opponent that searches on a millisecond budget, with strength 5. The shared base
 * constructor calls CreateEngine once, so every search uses the Barbarian engine.
 */
using Belmebex.AI_Shared;
using Belmebex.Game;

namespace Belmebex.AI_Opponents.Barbarian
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
				return "Barbarian";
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
			return Engines.Base.Create_Barbarian();
		}
	}
}
