using System;
using Twilight.Infrastructure.Globalization;

namespace Twilight.Infrastructure.Services
{
    /// <summary>
    /// The user's settings. Changes are kept only after Save; Reset restores the defaults.
    /// </summary>
    public interface IAppSettingService
    {
        /// <summary>Raised after Reset has restored the defaults.</summary>
        event EventHandler Resetted;

        bool IsLengthFeet { get; set; }
        bool IsFullReport { get; set; }
        bool IsDualFiber { get; set; }
        bool EditProjectName { get; set; }
        bool IsNetworkTestLength { get; set; }
        bool ShowShield { get; set; }
        bool IsFlipYaxis { get; set; }
        bool IsAppendAB { get; set; }
        bool ShowHiddenMenu { get; set; }

        bool IsRLPdf { get; set; }
        bool IsNextPdf { get; set; }
        bool IsILPdf { get; set; }
        bool IsDelayPdf { get; set; }
        bool IsDelaySkewPdf { get; set; }
        bool IsResistancePdf { get; set; }

        bool ShowPSNEXT { get; set; }
        bool ShowPSACRF { get; set; }
        bool ShowPSACRN { get; set; }
        bool ShowRLLocator { get; set; }
        bool ShowNEXTLocator { get; set; }
        bool ShowELTCTL { get; set; }

        string CompanyName { get; set; }
        string CompanyContact { get; set; }
        /// <summary>Path of the company logo image shown on reports; empty for none.</summary>
        string CompanyLogo { get; set; }

        LanguageID Language { get; set; }

        /// <summary>Address of the TestPro device.</summary>
        string TestProAddress { get; set; }
        /// <summary>Where the latest program version number is read.</summary>
        string SoftwareVersionUrl { get; set; }
        /// <summary>Where the program's installer is downloaded.</summary>
        string SoftwareInstallerUrl { get; set; }
        /// <summary>Where the TestPro firmware package is downloaded.</summary>
        string TestProPackageUrl { get; set; }

        void Save();
        void Reset();
        /// <summary>Puts the file first in the recently opened projects, and saves.</summary>
        void AddRecentOpened(string path);
    }
}
