/*
 * Compares the running app version with the store version from remote settings and shows a
 * localized update dialog when the app is behind. CheckForUpdate fetches the store version for the
 * target platform and compares it using VersionCompareHelper. When the store version is newer, it
 * builds the title, text and both button labels from four language switches. It then hands them,
 * with the caller's callback, to DPPopup. The game name inside the text comes from TownGameName,
 * so it follows that class's English fallback.
 */
using System;

using UnityEngine;

using DRATEREX.Base;
using DRATEREX.Base.DPConsole;
using DRATEREX.Base.Language.Services;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Core
{
    public static class UpdateChecker
    {
        /// <summary>
        /// Checks the game version against the current store version.
        /// </summary>
        /// <returns>Whether store version is later than the current version.</returns>
        public static bool CheckForUpdate(Action<bool> updateMessageClosedCallback)
        {
            // The return value reports whether the dialog was requested; this class passes the
            // callback on only when an update is found, so callers must act on false themselves.
            bool hasUpdate = false;

            string gameVersion = Application.version;
            string storeVersion = string.Empty;
            // If no remote store version is available, no comparison is made and the method
            // returns false.
            if (RemoteSettingsHelper.TryGetAppStoreVersion(out storeVersion, LinkerGameGlobalManager.TargetPlatform))
            {
                // Logged whenever a store version is found, even when the app turns out to be
                // current.
                Debug.Log("This application is running version " + gameVersion + ", requesting to update to live version " + storeVersion + ".");

                VersionCompareHelper helper = new VersionCompareHelper();
                // Only the first two numbers count; e.g. 1.4.2 against 1.4.9 is not an update,
                // while 1.4.9 against 1.5.0 is.
                if (helper.LowerThanLiveVersion(gameVersion, storeVersion))
                {
                    hasUpdate = true;
					// The dialog is requested before true is returned, and the caller's callback
					// is passed through unchanged.
					ShowUpdateMessage(updateMessageClosedCallback);
                }
            }
            return hasUpdate;
        }

        private static void ShowUpdateMessage(Action<bool> updateMessageClosedCallback)
        {
            // All four strings are built when the dialog is requested, each reading the current
            // language again, so a later language change does not alter text already passed on.
            DPPopup.DisplayDialog(GetUpdateMessageTitle(), GetUpdateMessageDescription(), GetUpdateMessageConfirm(), GetUpdateMessageDeny(), updateMessageClosedCallback);
        }

        private static string GetGameName()
        {
            // GetTitleText falls back to the English title and then to an empty string, so the
            // text can contain a blank where the name would go.
            return TownGameName.GetTitleText(DPBaseLanguageChecker.GetLanguage());
        }

        private static string GetUpdateMessageTitle()
        {
            // One case per supported language, and any language without a case gets the default;
            // adding a language means adding a case to all four switches here.
            switch(DPBaseLanguageChecker.GetLanguage())
            {
                // Each case returns a literal string, so changing a translation means editing that
                // case.
                case DRATEREX.Base.Language.DPBaseLanguage.English: return "New Update!";
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseSimplified: return "更新！";
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseTraditional: return "最近更新！";
                case DRATEREX.Base.Language.DPBaseLanguage.Danish: return "Ny opdatering!";
                case DRATEREX.Base.Language.DPBaseLanguage.Dutch: return "Nieuwe Update!";
                case DRATEREX.Base.Language.DPBaseLanguage.French: return "Mise à jour!";
                case DRATEREX.Base.Language.DPBaseLanguage.German: return "Neues Update!";
                case DRATEREX.Base.Language.DPBaseLanguage.Indonesian: return "Pembaruan Terkini!";
                case DRATEREX.Base.Language.DPBaseLanguage.Italian: return "Nuovo aggiornamento!";
                case DRATEREX.Base.Language.DPBaseLanguage.Japanese: return "新アップデート！";
                case DRATEREX.Base.Language.DPBaseLanguage.Korean: return "새로운 업데이트!";
                case DRATEREX.Base.Language.DPBaseLanguage.Portuguese: return "Nova atualização!";
                case DRATEREX.Base.Language.DPBaseLanguage.Russian: return "Обновление!";
                case DRATEREX.Base.Language.DPBaseLanguage.Spanish: return "¡Nueva actualización!";
                case DRATEREX.Base.Language.DPBaseLanguage.Swedish: return "Ny uppdatering!";
                case DRATEREX.Base.Language.DPBaseLanguage.Turkish: return "Yeni Güncelleme!";
                default: return "New Update!";
            }
        }
        
        private static string GetUpdateMessageDescription()
        {
            // GetGameName is called inside each case, so the title is looked up only for the
            // selected language.
            switch(DPBaseLanguageChecker.GetLanguage())
            {
                case DRATEREX.Base.Language.DPBaseLanguage.English: return "There's a new version of " + GetGameName() + " available. Update now to discover cool new features and to ensure everything keeps running smoothly.";
                // The name's position differs by language: in this case and the Korean and Turkish
                // ones it opens the sentence, while elsewhere it sits mid-sentence, so edits must
                // keep each concatenation order.
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseSimplified: return GetGameName() + "有一个新版本可用。立即更新, 发现精彩的新功能, 并确保一切稳定流畅地运行。";
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseTraditional: return "新版本的" + GetGameName() + "現已登場。立即更新來發掘精彩新功能，並確保一切暢順運作。";
                case DRATEREX.Base.Language.DPBaseLanguage.Danish: return "Der er en ny version af " + GetGameName() + " til rådighed. Opdater nu, for at opdage smarte nye funktioner og for at sikre, at alt løber glat.";
                case DRATEREX.Base.Language.DPBaseLanguage.Dutch: return "Er is een nieuwe versie van " + GetGameName() + " beschikbaar. Update nu om coole nieuwe functies te ontdekken en ervoor te zorgen dat alles soepel blijft draaien.";
                case DRATEREX.Base.Language.DPBaseLanguage.French: return "Une nouvelle version de " + GetGameName() + " est disponible. Mets à jour ton jeu dès maintenant pour découvrir de toutes nouvelles cool fonctionnalités et assure toi que tout continue de fonctionner correctement.";
                case DRATEREX.Base.Language.DPBaseLanguage.German: return "Neue Version von " + GetGameName() + " verfügbar. Jetzt aktualisieren, um neue coole Funktionen zu entdecken und sicherzustellen, dass alles reibungslos läuft.";
                case DRATEREX.Base.Language.DPBaseLanguage.Indonesian: return "Ada game " + GetGameName() + " versi baru yang tersedia. Perbarui sekarang untuk menemukan fitur-fitur baru yang keren dan untuk memastikan semuanya berjalan lancar.";
                case DRATEREX.Base.Language.DPBaseLanguage.Italian: return "C'è una nuova versione di " + GetGameName() + " disponibile. Aggiorna ora per scoprire nuove eccezionali funzionalità e per assicurarti che tutto funzioni correttamente.";
                case DRATEREX.Base.Language.DPBaseLanguage.Japanese: return "新しいバージョンの" + GetGameName() + "を利用できます。ゲーム正常に実行できるように今すぐアップデートして、クールな新機能を試してみましょう。";
                case DRATEREX.Base.Language.DPBaseLanguage.Korean: return GetGameName() + "의 새로운 버전이 나왔습니다. 지금 업데이트해 멋진 새로운 기능을 확인하고 모든 것이 원활하게 계속 실행되도록 하세요.";
                case DRATEREX.Base.Language.DPBaseLanguage.Portuguese: return "Há uma nova versão de " + GetGameName() + " disponível. Atualize agora para descobrir novidades legais e garantir que tudo funcione corretamente.";
                case DRATEREX.Base.Language.DPBaseLanguage.Russian: return "Вышла новая версия игры " + GetGameName() + ". Выполните обновление, чтобы получить доступ к интересным новым функциям и обеспечить более устойчивую работу приложения.";
                case DRATEREX.Base.Language.DPBaseLanguage.Spanish: return "Hay una nueva versión de " + GetGameName() + " disponible. Actualiza ahora para descubrir nuevas características fabulosas y para asegurarte de que todo siga funcionando con fluidez.";
                case DRATEREX.Base.Language.DPBaseLanguage.Swedish: return "Det finns en ny version av " + GetGameName() + ". Uppdatera nu för att upptäcka häftiga nya funktioner och se till att allt all programvara fungerar korrekt.";
                case DRATEREX.Base.Language.DPBaseLanguage.Turkish: return GetGameName() + " oyununun yeni bir sürümü çıktı. Hemen güncelleyerek yeni ve süper özellikleri keşfet ve her şeyin sorunsuzca çalışmasını sağla.";
                // Identical to the English case, so any language without its own case reads the
                // English text.
                default: return "There's a new version of " + GetGameName() + " available. Update now to discover cool new features and to ensure everything keeps running smoothly.";
            }
        }

        private static string GetUpdateMessageConfirm()
        {
            // Same language set and fallback as the title, and the default matches the English
            // label.
            switch(DPBaseLanguageChecker.GetLanguage())
            {
                case DRATEREX.Base.Language.DPBaseLanguage.English: return "Update Now";
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseSimplified: return "立即更新";
                // Both Chinese variants share the same confirm label.
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseTraditional: return "立即更新";
                case DRATEREX.Base.Language.DPBaseLanguage.Danish: return "Opdater nu";
                case DRATEREX.Base.Language.DPBaseLanguage.Dutch: return "Nu updaten";
                case DRATEREX.Base.Language.DPBaseLanguage.French: return "Mets à jour maintenant";
                case DRATEREX.Base.Language.DPBaseLanguage.German: return "Jetzt aktualisieren";
                case DRATEREX.Base.Language.DPBaseLanguage.Indonesian: return "Perbarui";
                case DRATEREX.Base.Language.DPBaseLanguage.Italian: return "Aggiorna ora";
                case DRATEREX.Base.Language.DPBaseLanguage.Japanese: return "今すぐアップデート";
                case DRATEREX.Base.Language.DPBaseLanguage.Korean: return "지금 업데이트하기";
                case DRATEREX.Base.Language.DPBaseLanguage.Portuguese: return "Atualizar já";
                case DRATEREX.Base.Language.DPBaseLanguage.Russian: return "Обновить";
                case DRATEREX.Base.Language.DPBaseLanguage.Spanish: return "Actualiza ya";
                case DRATEREX.Base.Language.DPBaseLanguage.Swedish: return "Uppdatera nu";
                case DRATEREX.Base.Language.DPBaseLanguage.Turkish: return "Şimdi Güncelle";
                default: return "Update Now";
            }
        }

        private static string GetUpdateMessageDeny()
        {
            // The decline label follows the same pattern, with the English word as the default.
            switch(DPBaseLanguageChecker.GetLanguage())
            {
                case DRATEREX.Base.Language.DPBaseLanguage.English: return "Later";
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseSimplified: return "稍后";
                case DRATEREX.Base.Language.DPBaseLanguage.ChineseTraditional: return "稍後";
                case DRATEREX.Base.Language.DPBaseLanguage.Danish: return "Senere";
                case DRATEREX.Base.Language.DPBaseLanguage.Dutch: return "Later";
                case DRATEREX.Base.Language.DPBaseLanguage.French: return "Plus tard";
                case DRATEREX.Base.Language.DPBaseLanguage.German: return "Später";
                case DRATEREX.Base.Language.DPBaseLanguage.Indonesian: return "Nanti";
                case DRATEREX.Base.Language.DPBaseLanguage.Italian: return "Più tardi";
                case DRATEREX.Base.Language.DPBaseLanguage.Japanese: return "後で";
                case DRATEREX.Base.Language.DPBaseLanguage.Korean: return "나중에";
                case DRATEREX.Base.Language.DPBaseLanguage.Portuguese: return "Depois";
                case DRATEREX.Base.Language.DPBaseLanguage.Russian: return "Позже";
                case DRATEREX.Base.Language.DPBaseLanguage.Spanish: return "Más tarde";
                case DRATEREX.Base.Language.DPBaseLanguage.Swedish: return "Senare";
                case DRATEREX.Base.Language.DPBaseLanguage.Turkish: return "Daha Sonra";
                default: return "Later";
            }
        }
    }
}
