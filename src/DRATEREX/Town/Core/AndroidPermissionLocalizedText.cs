/*
 * Serializable asset holding one set of permission-dialog strings per language. GetPermissionText
 * looks up the requested language, then falls back to the English entry, and finally to a new
 * instance with placeholder strings, so the value it returns is not null.
 */
using System;
using DRATEREX.Base.Language;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    [Serializable]
    public class AndroidPermissionText
    {
        public DPBaseLanguage Language = DPBaseLanguage.English;
        public string Title = "title";
        public string Content = "content";
        public string Instruction = "instruction";
        public string Confirm = "confirm";
        public string Cancel = "cancel";
    }

    [CreateAssetMenu(fileName = "AndroidPermissionLocalizedText", menuName = "Town/Android/AndroidPermissionLocalizedText")]
    public class AndroidPermissionLocalizedText : ScriptableObject
    {
        [SerializeField]
        private AndroidPermissionText[] texts;

        public AndroidPermissionText GetPermissionText(DPBaseLanguage language)
        {
            // This first instance is discarded, since TryGetPermissionText always assigns its out
            // value.
            AndroidPermissionText permissionText = new AndroidPermissionText();
            if (!TryGetPermissionText(language, out permissionText))
            {
                if (!TryGetPermissionText(DPBaseLanguage.English, out permissionText))
                {
                    permissionText = new AndroidPermissionText();
                }
            }

            return permissionText;
        }
        
        private bool TryGetPermissionText(DPBaseLanguage language, out AndroidPermissionText text)
        {
            text = null;
            // texts must be assigned. When two entries share a language, the first matching entry
            // wins, and a missing language yields false.
            for(int i = 0; i < texts.Length; i++)
            {
                if(texts[i].Language == language)
                {
                    text = texts[i];
                    break;
                }
            }

            return text != null;
        }
    }
}
