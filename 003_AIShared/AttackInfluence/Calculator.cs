/*
 * Keeps one attack influence object per ordered pair of territories and rebuilds that table only
 * when the game state calls for it. InitAtStartCalculateBestMove passes the cached state, hash and
 * instance counter along with the new state to the change checker. When the state has changed, it
 * stores the new state's identity and registers this calculator on that state. GetInfluence then
 * reads from the table built here.
 */
using System.Runtime.CompilerServices;
using Belmebex.Game;
using Belmebex.Game.Influence;
using Belmebex.Map;

namespace AttackInfluence;

internal abstract class Calculator : AI_Shared.Calculators.CalculatorBase
{
    private Belmebex.Game.GameStateVolatileBase lastState;
    private int lastInstanceCounter;
    private uint lastHashCode;

    internal Belmebex.Game.Influence.Attack.Influence[,] Influences;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Calculator()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal override void InitAtStartCalculateBestMove(Belmebex.Game.GameStateVolatileBase state, bool force)
    {
        bool recreate;
        bool changed;

        // Runs before the cached fields are overwritten, because the check needs the previous
        // state, hash and counter.
        Utilities.GameStateChangeChecker.Check(lastState, lastHashCode, lastInstanceCounter, state, out recreate, out changed);

        base.InitAtStartCalculateBestMove(state, force);

        if (changed)
        {
            lastState = state;

            lastHashCode = lastState.HashCode;
            lastInstanceCounter = lastState.InstanceCounter;

            if (recreate)
            {
                int count = lastState.TerritoriesCount;

                // Square table indexed [from, to]; with 3 territories it holds 9 entries, and
                // Influences[1, 2] is built as Influence(1, 2).
                Influences = new Belmebex.Game.Influence.Attack.Influence[count, count];

                for (int from = 0; from < count; from++)
                {
                    for (int to = 0; to < count; to++)
                    {
                        Influences[from, to] = new Belmebex.Game.Influence.Attack.Influence(from, to);
                    }
                }
            }

            lastState.InfluenceAttackCalculator = this;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override Belmebex.Game.Influence.Influence GetInfluence(int from, int to)
    {
        // There is no range check here: an index outside the territory count throws, and a call
        // made before any table was built dereferences null.
        return Influences[from, to];
    }
}
