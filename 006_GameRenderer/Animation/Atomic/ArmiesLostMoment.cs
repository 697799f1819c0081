/*
 * Pairs an army count with a display index that starts at int.MinValue.
 */
namespace Belmebex.GameRenderer.Animation.Atomic
{
	internal class ArmiesLostMoment
	{
		internal int _countArmies;
		internal int _indexPointDisplay = int.MinValue;

		public ArmiesLostMoment()
		{
		}
	}
}
