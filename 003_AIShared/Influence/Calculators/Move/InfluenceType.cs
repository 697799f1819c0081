/*
 * Three influence categories: hostile, friendly and empty.
 */
using Belmebex.GlobalUtil;
using Belmebex.Game;

namespace Belmebex.AI_Shared.Influence.Calculators.Move
{
  enum InfluenceType
  {
    Hostile,
    Friendly,
    Empty,
  }
}
