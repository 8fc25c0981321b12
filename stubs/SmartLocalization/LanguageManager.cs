// Stand-in for SmartLocalization's LanguageManager: loads the offered languages and the current language's texts from Resources/Localization.
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

        private const string ResourceFolder = "Localization/";
        private const string AvailableCulturesFileName = "AvailableCultures";
        private const string LanguageFilePrefix = "Language.";
        private const string DefaultLanguageCode = "en";

        private static LanguageManager instance;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        private readonly List<SmartCultureInfo> availableLanguages = new List<SmartCultureInfo>();
        private readonly Dictionary<string, string> languageDatabase = new Dictionary<string, string>();
        private SmartCultureInfo currentlyLoadedCulture;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LanguageManager");
                    instance = go.AddComponent<LanguageManager>();
                    instance.Initialize();
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public int NumberOfSupportedLanguages
        {
            get { return availableLanguages.Count; }
        }

        public SmartCultureInfo CurrentlyLoadedCulture
        {
            get { return currentlyLoadedCulture; }
        }

        private void Initialize()
        {
            availableLanguages.Clear();
            TextAsset cultures = Resources.Load<TextAsset>(ResourceFolder + AvailableCulturesFileName);
            if (cultures != null && !string.IsNullOrEmpty(cultures.text))
            {
                foreach (XElement element in XDocument.Parse(cultures.text).Descendants("SmartCultureInfo"))
                {
                    availableLanguages.Add(new SmartCultureInfo(
                        (string)element.Element("languageCode"),
                        (string)element.Element("englishName"),
                        (string)element.Element("nativeName"),
                        (bool?)element.Element("isRightToLeft") ?? false));
                }
            }
            SmartCultureInfo start = FindCulture(DefaultLanguageCode);
            if (start == null && availableLanguages.Count > 0) start = availableLanguages[0];
            if (start != null) LoadLanguage(start);
        }

        private void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        private SmartCultureInfo FindCulture(string languageCode)
        {
            foreach (SmartCultureInfo culture in availableLanguages)
                if (string.Equals(culture.languageCode, languageCode, System.StringComparison.OrdinalIgnoreCase)) return culture;
            return null;
        }

        private bool LoadLanguage(SmartCultureInfo culture)
        {
            TextAsset data = Resources.Load<TextAsset>(ResourceFolder + LanguageFilePrefix + culture.languageCode);
            if (data == null || string.IsNullOrEmpty(data.text)) return false;
            languageDatabase.Clear();
            foreach (XElement element in XDocument.Parse(data.text).Descendants("data"))
            {
                string key = (string)element.Attribute("name");
                if (key != null) languageDatabase[key] = (string)element.Element("value") ?? "";
            }
            currentlyLoadedCulture = culture;
            return true;
        }

        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            // Here the device language comes from .NET's CultureInfo.CurrentUICulture and is
            // matched by culture code, while SmartLocalization takes it from Unity's
            // Application.systemLanguage.
            CultureInfo device = CultureInfo.CurrentUICulture;
            return FindCulture(device.Name) ?? FindCulture(device.TwoLetterISOLanguageName);
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            SmartCultureInfo culture = cultureInfo != null ? FindCulture(cultureInfo.languageCode) : null;
            if (culture == null || !LoadLanguage(culture)) return;
            if (OnChangeLanguage != null) OnChangeLanguage(this);
        }

        public List<string> GetAllKeys()
        {
            return new List<string>(languageDatabase.Keys);
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return new List<SmartCultureInfo>(availableLanguages);
        }

        public string GetTextValue(string key)
        {
            string value;
            return key != null && languageDatabase.TryGetValue(key, out value) ? value : null;
        }
    }
}
