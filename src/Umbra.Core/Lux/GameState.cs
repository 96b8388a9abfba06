/*
 * Holds the Lux collection and, on each update, hands every Lux to one of two injected controllers
 * depending on its alert flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace Umbra.Core
{
    public class GameState
    {
        private readonly ILuxController alertController;
        private readonly ILuxController unalertController;

        /// <summary>
        /// Exposes the live list, so enumerating it while Add or Remove runs can throw.
        /// </summary>
        public IEnumerable<Lux> Lux { get { return lux; } }
        private readonly List<Lux> lux = new List<Lux>();

        public GameState(ILuxController alertController, ILuxController unalertController)
        {
            this.alertController = alertController;
            this.unalertController = unalertController;
        }

        public void Add(Lux toAdd)
        {
            lux.Add(toAdd);
        }

        public void Remove(Lux toRemove)
        {
            lux.Remove(toRemove);
        }

        public void Update(double elapsedTime)
        {
            // Lux are updated in parallel, so the controllers are called concurrently and must
            // change only the Lux they receive.
            lux.AsParallel().ForAll(l => {
                if (l.IsAlert) {
                    alertController.Update(elapsedTime, l);
                } else {
                    unalertController.Update(elapsedTime, l);
                }
            });
        }
    }
}
