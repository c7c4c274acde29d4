/*
 * A duck that plays two extra sounds, "Duck" and "DuckDelayed", on top of the base jump sound.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkMotherDuck : StreetParkDuck
    {
        protected override void PlayJumpSound()
        {
            base.PlayJumpSound();
            LocalSceneManager.Instance.SoundPlayer.Play("Duck", transform);
            LocalSceneManager.Instance.SoundPlayer.Play("DuckDelayed", transform);
        }
    }
}
