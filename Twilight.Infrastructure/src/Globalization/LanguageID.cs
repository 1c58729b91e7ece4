using System.ComponentModel;

namespace Twilight.Infrastructure.Globalization
{
    /// <summary>
    /// The languages the program offers, by number (the language menu passes the number as text);
    /// each Description names the culture of its texts.
    /// </summary>
    public enum LanguageID
    {
        [Description("en-US")] English = 0
    }
}
