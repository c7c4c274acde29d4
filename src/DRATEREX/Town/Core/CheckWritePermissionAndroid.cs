/*
 * Gatekeeper run on Awake before the game. If external storage permission is already granted, or a
 * repeat request would not show a rationale, it loads the TownGlobalStart scene at once; otherwise
 * it shows a localized explanation popup and waits. Closing the popup requests the permission,
 * records in PlayerPrefs that it was asked, loads the start scene and destroys this object.
 */
using DRATEREX.Base.Language;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenvoRix;

namespace DRATEREX.Town.Core
{
    public class CheckWritePermissionAndroid : MonoBehaviour
    {
        private const string _startSceneName = "TownGlobalStart";
        private const string askPermissionOnceKey = "AkdPermissionOnce";

        private const string appNameSymble = "[App Name]";
        [SerializeField]
        private AndroidPermissionLocalizedText androidPermissionLocalizedText;

        private void Awake()
        {
            bool canContinueToGame = true;
            bool permissionsIsGranted = DPApplicationLinkerManager.GetExternalStoragePermission();
            if (!permissionsIsGranted)
            {
                // The first time always asks. After that the popup appears only when
                // ShouldShowExternalStoragePermissionRationale returns true, and otherwise the
                // game continues without permission.
                bool shouldAskAgainAfterInception = true;
                if (HasAskedPermissionOnce())
                {
                    shouldAskAgainAfterInception = DPApplicationLinkerManager.ShouldShowExternalStoragePermissionRationale();
                }

                if (shouldAskAgainAfterInception)
                {
                    ShowPermissionPopup(DPBaseLanguageManager.Instance.Language, OnExplainationMessageClosed);
                    canContinueToGame = false;
                }
            }

            if (canContinueToGame)
            {
                ContinueToGame();
            }
        }

        private void ShowPermissionPopup(DPBaseLanguage language, System.Action callback)
        {
            var permissionText = androidPermissionLocalizedText.GetPermissionText(language);
            var title = permissionText.Title;
            var description = permissionText.Content + "\n" + permissionText.Instruction;
            // Every [App Name] placeholder in the content or instruction is replaced by the
            // localized game title.
            while (description.Contains(appNameSymble))
            {
                description = description.Replace(appNameSymble, TownGameName.GetTitleText(language));
            }
            var confirm = permissionText.Confirm;

            DPPopup.DisplayMessage(title, description, confirm, callback);
            // Marked to persist across scene loads while the popup is pending;
            // OnExplainationMessageClosed destroys it explicitly.
            DontDestroyOnLoad(gameObject);
        }

        private bool HasAskedPermissionOnce()
        {
            // Any nonzero stored value counts as already asked.
            return PlayerPrefs.GetInt(askPermissionOnceKey, 0) != 0;
        }

        private void SetAskpermissionOnce()
        {
            PlayerPrefs.SetInt(askPermissionOnceKey, 1);
            PlayerPrefs.Save();
        }

        private void OnExplainationMessageClosed()
        {
            DPApplicationLinkerManager.RequestExternalStoragePermission();
            SetAskpermissionOnce();
            ContinueToGame();

            Destroy(gameObject);
        }

        private void ContinueToGame()
        {
            SceneManager.LoadScene(_startSceneName);
        }
    }
}
