/*
 * Chains the animations for an attack from one territory to another. A road animation always comes
 * first, then a battle when any armies attack, then an entry into the destination when armies move
 * in. The array length is set to the number of stages before they are filled. The battle and entry
 * stages both start from the source's stored armies minus those moving out.
 */
namespace Belmebex.GameRenderer.Animation.Composite
{
    using Belmebex.Game;
    using Belmebex.Map;
    using Belmebex.GlobalUtil;
    using Belmebex.Map.Roads;

    public class Attack : CompositeBase
    {
        public Attack(GameRendererSkins gameRendererSkins, int terrSource, int terrDest, int armiesMoveStart, int armiesAttackStart, int armiesMoveIntoDest, int armiesDestEnd, float animationSpeed)
            : base(gameRendererSkins)
        {
            Base[] arr;

            arr = null;

            if (armiesAttackStart == 0)
            { arr = new Base[1]; }
            else if (armiesMoveIntoDest == 0)
            { arr = new Base[2]; }
            else
            { arr = new Base[3]; }

            arr[0] = new Belmebex.GameRenderer.Animation.Atomic.Road(gameRendererSkins, terrSource, terrDest, armiesMoveStart, armiesAttackStart, animationSpeed);

            if (armiesAttackStart > 0)
            {
                TerritoryState tsSource;
                tsSource = this.GameRendererSkins.GSGui.GetTerritoryState(terrSource);
                int armiesBeforeMoved;
                // Armies left at the source once the moving armies leave. For example, 10 stored
                // armies with 4 moving gives 6.
                armiesBeforeMoved = tsSource.Armies - armiesMoveStart;
                arr[1] = new Belmebex.GameRenderer.Animation.Atomic.Battle(gameRendererSkins, terrSource, terrDest, armiesBeforeMoved, armiesAttackStart, armiesMoveIntoDest, armiesDestEnd, animationSpeed);
            }

            if (armiesMoveIntoDest > 0)
            {
                TerritoryState tsSource;
                tsSource = this.GameRendererSkins.GSGui.GetTerritoryState(terrSource);
                int armiesBeforeMoved;
                armiesBeforeMoved = tsSource.Armies - armiesMoveStart;
                arr[2] = new Belmebex.GameRenderer.Animation.Atomic.EnterDest(gameRendererSkins, terrSource, terrDest, armiesBeforeMoved, armiesMoveIntoDest);
            }

            this.Animations = arr;
        }
    }
}
