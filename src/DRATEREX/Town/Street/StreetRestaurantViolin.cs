/*
 * Violin that runs its particles while the instrument plays, starting them after the base start
 * action and stopping them after the base stop action.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetRestaurantViolin : DRATEREX.Town.Core.ItemInstrument
    {
        [SerializeField] DRATEREX.Town.Core.EffectController particles;

        #region MAIN_LOGIC
        protected override void DoStartPlayingAction()
        {
            base.DoStartPlayingAction();
            particles.Play();
        }

        protected override void DoStopPlayingAction()
        {
            base.DoStopPlayingAction();
            particles.Stop();
        }
        #endregion
    }
}
