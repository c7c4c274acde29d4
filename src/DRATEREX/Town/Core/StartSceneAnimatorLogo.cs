/*
 * Animates the start-scene logo between two scene points with DOTween. Initialize hides it at the
 * start point. AnimateIn drops it to the final point with a bounce and a rotation punch and plays
 * the logo sound. ShowImmediately and HideImmediately jump straight to the end or start state.
 * Each entry point first kills the running move tween so two moves never fight.
 */
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class StartSceneAnimatorLogo : MonoBehaviour, IInitializeable
    {
        [SerializeField] private Transform logo;
        [SerializeField] private Transform logoStarPoint;
        [SerializeField] private Transform logoFinalPoint;

        private Tween logoTween;

        public void Initialize()
        {
            HideImmediately();
        }

        private void OnDestroy()
        {
            TryKillLogoTween();
        }

        public void AnimateIn()
        {
            TryKillLogoTween();

            logo.gameObject.SetActive(true);

            logoTween = logo.DOMove(logoFinalPoint.position, 1.2f)   
                .SetEase(Ease.OutBounce);

            // Shakes by up to 15 degrees on Z for 1.2 s, matching the move. This tween is not
            // stored in logoTween, so TryKillLogoTween does not stop it.
            logo.DOPunchRotation(new Vector3(0,0,15), 1.2f, 8, 1);

            StartSceneSoundHelper.Instance.SoundPlayer.Play(StartSceneGlobalValues.SoundLogo);
        }

        public void ShowImmediately()
        {
            TryKillLogoTween();

            logo.gameObject.SetActive(true);
            logo.position = logoFinalPoint.position;
        }

        public void HideImmediately()
        {
            TryKillLogoTween();

            logo.gameObject.SetActive(false);
            // Puts the logo back at the start point so a later AnimateIn drops from there.
            logo.position = logoStarPoint.position;
        }

        private void TryKillLogoTween()
        {
            if(logoTween != null)
            {
                logoTween.Kill();
            }
        }
    }
}
