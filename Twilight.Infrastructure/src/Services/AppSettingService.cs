/*
 * Keeps settings as name/value strings in memory. They are loaded once from an XML file at
 * construction and written back only by Save. Each property reads its entry through Get, which
 * converts the text with the invariant culture, or returns the property's own default when the
 * name is absent. Setters only update the dictionary. Reset and AddRecentOpened both save at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Twilight.Infrastructure.Globalization;

namespace Twilight.Infrastructure.Services
{
    /// <summary>
    /// Keeps the settings as name/value pairs in an XML file, by default
    /// %APPDATA%\Twilight\settings.xml. A setting not in the file has its default.
    /// </summary>
    public class AppSettingService : IAppSettingService
    {
        /// <summary>
        /// Cap on the recent list: AddRecentOpened keeps the newest ten paths.
        /// </summary>
        private const int MAX_RECENT_OPENED = 10;
        private readonly string _filename;
        /// <summary>
        /// Holds only the settings that were loaded or set. An absent key makes the property return
        /// its default, which is how Reset restores defaults.
        /// </summary>
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public event EventHandler Resetted;

        public AppSettingService()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Twilight", "settings.xml"))
        {
        }

        public AppSettingService(string filename)
        {
            _filename = filename;
            if (File.Exists(_filename))
            {
                // Each setting element's name and value attributes become one entry. A later
                // element with the same name overwrites an earlier one, and a missing value
                // attribute stores null.
                foreach (var setting in XDocument.Load(_filename).Root.Elements("setting"))
                    _values[(string)setting.Attribute("name")] = (string)setting.Attribute("value");
            }
        }

        /// <summary>
        /// Defaults live in the getters, not in the file, so changing one here changes it for every
        /// user who never set that option.
        /// </summary>
        public bool IsLengthFeet { get => Get(nameof(IsLengthFeet), false); set => Set(nameof(IsLengthFeet), value); }
        public bool IsFullReport { get => Get(nameof(IsFullReport), false); set => Set(nameof(IsFullReport), value); }
        public bool IsDualFiber { get => Get(nameof(IsDualFiber), false); set => Set(nameof(IsDualFiber), value); }
        public bool EditProjectName { get => Get(nameof(EditProjectName), false); set => Set(nameof(EditProjectName), value); }
        public bool IsNetworkTestLength { get => Get(nameof(IsNetworkTestLength), false); set => Set(nameof(IsNetworkTestLength), value); }
        public bool ShowShield { get => Get(nameof(ShowShield), true); set => Set(nameof(ShowShield), value); }
        public bool IsFlipYaxis { get => Get(nameof(IsFlipYaxis), false); set => Set(nameof(IsFlipYaxis), value); }
        public bool IsAppendAB { get => Get(nameof(IsAppendAB), false); set => Set(nameof(IsAppendAB), value); }
        public bool ShowHiddenMenu { get => Get(nameof(ShowHiddenMenu), false); set => Set(nameof(ShowHiddenMenu), value); }

        public bool IsRLPdf { get => Get(nameof(IsRLPdf), true); set => Set(nameof(IsRLPdf), value); }
        public bool IsNextPdf { get => Get(nameof(IsNextPdf), true); set => Set(nameof(IsNextPdf), value); }
        public bool IsILPdf { get => Get(nameof(IsILPdf), false); set => Set(nameof(IsILPdf), value); }
        public bool IsDelayPdf { get => Get(nameof(IsDelayPdf), false); set => Set(nameof(IsDelayPdf), value); }
        public bool IsDelaySkewPdf { get => Get(nameof(IsDelaySkewPdf), false); set => Set(nameof(IsDelaySkewPdf), value); }
        public bool IsResistancePdf { get => Get(nameof(IsResistancePdf), false); set => Set(nameof(IsResistancePdf), value); }

        public bool ShowPSNEXT { get => Get(nameof(ShowPSNEXT), true); set => Set(nameof(ShowPSNEXT), value); }
        public bool ShowPSACRF { get => Get(nameof(ShowPSACRF), true); set => Set(nameof(ShowPSACRF), value); }
        public bool ShowPSACRN { get => Get(nameof(ShowPSACRN), true); set => Set(nameof(ShowPSACRN), value); }
        public bool ShowRLLocator { get => Get(nameof(ShowRLLocator), true); set => Set(nameof(ShowRLLocator), value); }
        public bool ShowNEXTLocator { get => Get(nameof(ShowNEXTLocator), true); set => Set(nameof(ShowNEXTLocator), value); }
        public bool ShowELTCTL { get => Get(nameof(ShowELTCTL), true); set => Set(nameof(ShowELTCTL), value); }

        public string CompanyName { get => Get(nameof(CompanyName), string.Empty); set => Set(nameof(CompanyName), value); }
        public string CompanyContact { get => Get(nameof(CompanyContact), string.Empty); set => Set(nameof(CompanyContact), value); }
        public string CompanyLogo { get => Get(nameof(CompanyLogo), string.Empty); set => Set(nameof(CompanyLogo), value); }

        /// <summary>
        /// Stored as the member name, for example "English", and read back with Enum.Parse.
        /// </summary>
        public LanguageID Language { get => Get(nameof(Language), LanguageID.English); set => Set(nameof(Language), value); }

        public string TestProAddress { get => Get(nameof(TestProAddress), "192.168.7.2"); set => Set(nameof(TestProAddress), value); }
        public string SoftwareVersionUrl { get => Get(nameof(SoftwareVersionUrl), "https://helpcenter.example/hubfs/Software%20and%20Firmware%20Updates/Current%20Release/SW%20Ver.txt"); set => Set(nameof(SoftwareVersionUrl), value); }
        public string SoftwareInstallerUrl { get => Get(nameof(SoftwareInstallerUrl), "https://helpcenter.example/hubfs/Software%20and%20Firmware%20Updates/Current%20Release/TestDataProInstaller.exe"); set => Set(nameof(SoftwareInstallerUrl), value); }
        public string TestProPackageUrl { get => Get(nameof(TestProPackageUrl), "https://helpcenter.vendor.example/hubfs/Software%20and%20Firmware%20Updates/Current%20Release/OSUpgrade.zip"); set => Set(nameof(TestProPackageUrl), value); }

        public void Save()
        {
            // Creates the folder first, since the folder of the default path may not exist yet.
            // GetFullPath lets a bare file name resolve against the current directory.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_filename)));
            // Rewrites the whole file from the dictionary; a null value is saved as an empty
            // string.
            new XDocument(new XElement("settings",
                _values.Select(v => new XElement("setting", new XAttribute("name", v.Key), new XAttribute("value", v.Value ?? string.Empty)))))
                .Save(_filename);
        }

        /// <summary>
        /// Forgets every setting (so each has its default again), saves, and raises Resetted.
        /// </summary>
        public void Reset()
        {
            // Clearing the dictionary, rather than writing defaults into it, makes every getter
            // fall back to its default; the file is then saved with no setting elements.
            _values.Clear();
            Save();
            // Raised only after the save returns, so a save that throws leaves Resetted unraised.
            Resetted?.Invoke(this, EventArgs.Empty);
        }

        public void AddRecentOpened(string path)
        {
            // The list is kept as one '|'-joined string. Empty entries are dropped, so the default
            // empty string gives an empty list.
            var recent = Get("RecentOpened", string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Removing first moves a path that is already listed to the front instead of listing
            // it twice; for example, [b, a] plus a gives [a, b].
            recent.Remove(path);
            recent.Insert(0, path);
            // Take caps the list at MAX_RECENT_OPENED, so an eleventh distinct path pushes the
            // oldest off the end.
            Set("RecentOpened", string.Join("|", recent.Take(MAX_RECENT_OPENED)));
            Save();
        }

        private T Get<T>(string name, T defaultValue)
        {
            if (!_values.TryGetValue(name, out var text))
                return defaultValue;
            // Enums need Enum.Parse because Convert.ChangeType cannot turn text into an enum type.
            if (typeof(T).IsEnum)
                return (T)Enum.Parse(typeof(T), text);
            // The invariant culture, here and in Set, keeps the stored text the same on every
            // machine; bools are stored as "True" or "False".
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        private void Set<T>(string name, T value)
        {
            _values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
