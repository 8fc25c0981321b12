/*
 * Keeps a UI Text on the same object showing the localized string for a key. It subscribes to
 * language changes on Start and refreshes at once, then unsubscribes on destroy.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;

        public string localizedKey = "INSERT_KEY_HERE";

        // Use this for initialization
        void Start()
        {
            textObject = GetComponent<Text>();
            LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;
            languageManager.OnChangeLanguage += (OnChangeLanguage);
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            // Checked first so teardown does not go through Instance when no manager exists.
            if (SmartLocalization.LanguageManager.HasInstance)
            {
                SmartLocalization.LanguageManager.Instance.OnChangeLanguage -= (OnChangeLanguage);
            }
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            // Ignores the manager passed in and reads through the singleton instead.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
