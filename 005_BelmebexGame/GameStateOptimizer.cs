using System;
using System.Collections;

namespace Belmebex.Game
{
    /// <summary>
    /// Looks after the game state the player sees and reports which optimization applies to it
    /// (GameStateOptimizationType; None is the only kind there is).
    /// </summary>
    public class GameStateOptimizer : IDisposable
    {
        private GameStateVolatile _gameStateVolatile;
        private bool _disposed;

        public event Belmebex.GlobalUtil.EventHandler OptimizationDataAvailable;

        public GameStateOptimizer()
        {
        }

        public GameStateVolatile GameStateVolatile
        {
            get { return _gameStateVolatile; }
            set
            {
                _gameStateVolatile = value;
                // Raised only for a non-null state on an optimizer that is not disposed. The data
                // is keyed by type, and its value here is always None.
                if (value != null && !_disposed && OptimizationDataAvailable != null)
                {
                    Hashtable data = new Hashtable();
                    data[typeof(GameStateOptimizationType)] = GameStateOptimizationType.None;
                    OptimizationDataAvailable(this, data);
                }
            }
        }

        public void Dispose()
        {
            // After disposal, assigning a state still stores it but raises nothing.
            _disposed = true;
            _gameStateVolatile = null;
        }
    }
}
