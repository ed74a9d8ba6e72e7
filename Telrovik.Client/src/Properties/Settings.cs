using System.Collections.Specialized;
using System.Configuration;

namespace Telrovik.Client.Properties
{
    /// <summary>
    /// The client's user settings: server address and login, viewer choices and layout.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Address of the telroVik server; a base address such as https://server/ gets the path
        /// of the service appended.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("https://localhost/")]
        public string URL { get => (string)this[nameof(URL)]; set => this[nameof(URL)] = value; }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int AuthenticationMode { get => (int)this[nameof(AuthenticationMode)]; set => this[nameof(AuthenticationMode)] = value; }

        [UserScopedSetting]
        public string User { get => (string)this[nameof(User)]; set => this[nameof(User)] = value; }

        [UserScopedSetting]
        public string Password { get => (string)this[nameof(Password)]; set => this[nameof(Password)] = value; }

        [UserScopedSetting]
        public string Entropy { get => (string)this[nameof(Entropy)]; set => this[nameof(Entropy)] = value; }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int PdfViewer { get => (int)this[nameof(PdfViewer)]; set => this[nameof(PdfViewer)] = value; }

        [UserScopedSetting, DefaultSettingValue("300")]
        public double ListPreviewAreaWidth { get => (double)this[nameof(ListPreviewAreaWidth)]; set => this[nameof(ListPreviewAreaWidth)] = value; }

        [UserScopedSetting]
        public StringCollection TreeMenu { get => (StringCollection)this[nameof(TreeMenu)]; set => this[nameof(TreeMenu)] = value; }
    }
}
