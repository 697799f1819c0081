using System;
using System.Runtime.CompilerServices;


namespace Belmebex.AI_Shared.Engines.EngineOptions
{
	/// <summary>
	/// What an engine of a personality is made of (Base.Create_*): the two analyzers that score a state,
	/// the three board calculators, and the weights that steer the search.
	/// </summary>
	internal class Settings
	{
		#region --- Members ---

		internal TurnInfluenceAnalyzer.Calculator influenceAnalyzer;
		internal CooperationAnalyzer.Calculator cooperationAnalyzer;
		internal TerritoryBonus.Calculator territoryBonus;
		internal TerritoryAttacksMovement.Calculator territoryAttacksMovement;
		internal TerritoryAttackCost.Calculator territoryAttackCost;
		/// <summary>
		/// In Evaluate: influenceWeight * (own - strongest) is added to own minus the opponents'
		/// mean; 0 leaves only the mean.
		/// </summary>
		internal float influenceWeight;		// weight of the own score against the strongest opponent
		/// <summary>
		/// Multiplies CalculateLeaderLead, which Evaluate subtracts; 0 leaves the leader out.
		/// </summary>
		internal float cooperationWeight;	// weight of the cooperation analyzer
		/// <summary>
		/// Only tried when the full attack has more than 3 armies.
		/// </summary>
		internal bool attackHalfArmies;		// also try attacks with half of the armies
		internal bool moveHalfArmies;		// also try moves with half of the armies
		internal float pruneThreshold;		// children worse than the best by this share are not searched deeper
		internal float lookAheadDiscount;	// share of a deeper score that counts for its first move
		/// <summary>
		/// A bias of exactly 0.5 makes CalcAttack use the exact battle; the order matters, because
		/// only neighbouring equal outcomes are merged.
		/// </summary>
		internal float[] biases;			// the attacker's chances to win the dice the attack estimates assume; also the number of children searched deeper

		#endregion --- Members ---

		/// <summary>
		/// The calculators and the biases array are kept by reference, so changing them later
		/// changes these settings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Settings(TurnInfluenceAnalyzer.Calculator influenceAnalyzer, CooperationAnalyzer.Calculator cooperationAnalyzer,
			TerritoryBonus.Calculator territoryBonus, TerritoryAttacksMovement.Calculator territoryAttacksMovement,
			TerritoryAttackCost.Calculator territoryAttackCost, float influenceWeight, float cooperationWeight,
			bool attackHalfArmies, bool moveHalfArmies, float pruneThreshold, float lookAheadDiscount, float[] biases)
		{
			this.influenceAnalyzer = influenceAnalyzer;
			this.cooperationAnalyzer = cooperationAnalyzer;
			this.territoryBonus = territoryBonus;
			this.territoryAttacksMovement = territoryAttacksMovement;
			this.territoryAttackCost = territoryAttackCost;
			this.influenceWeight = influenceWeight;
			this.cooperationWeight = cooperationWeight;
			this.attackHalfArmies = attackHalfArmies;
			this.moveHalfArmies = moveHalfArmies;
			this.pruneThreshold = pruneThreshold;
			this.lookAheadDiscount = lookAheadDiscount;
			this.biases = biases;
		}
	}
}
