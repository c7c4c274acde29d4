/*
 * Lets scene objects and inspector events play a sound of the scene's sound player by its name,
 * from where this object stands.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SoundPlayerHelper : MonoBehaviour
    {
        public void PlayByName(string soundName)
        {
            LocalSceneManager.Instance.SoundPlayer.Play(soundName, transform);
        }
    }
}
