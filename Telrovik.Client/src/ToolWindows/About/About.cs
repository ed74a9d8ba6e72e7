using System;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using static Telrovik.Client.Common.ExceptionStore;

namespace Telrovik.Client.ToolWindows.About
{
    [CorrespondingView(typeof(AboutWindow))]
    class About : DialogViewModel
    {
        private ServerInfo serverInfo_;
        private static readonly Assembly assy = typeof(About).Assembly;
        private static readonly FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(typeof(About).Assembly.Location);

        public static string ProductName { get; } = Attribute.GetCustomAttribute(assy, typeof(AssemblyProductAttribute)) is AssemblyProductAttribute pa ? pa.Product : null;
        public static string Copyright { get; } = Attribute.GetCustomAttribute(assy, typeof(AssemblyCopyrightAttribute)) is AssemblyCopyrightAttribute ca ? ca.Copyright : null;
        public static string ClientProductVersion { get; } = About.fileVersionInfo?.ProductVersion ?? assy.GetName().Version.ToString();
        /// <summary>
        /// Parses the file version string into a Version so that it can be compared numerically,
        /// not just displayed.
        /// </summary>
        public static Version ClientFileVersion { get; } = new Version(About.fileVersionInfo.FileVersion);
        public ServerInfo ServerInfo
        {
            get => serverInfo_;
            protected set
            {
                // Returning early on an equal value avoids raising a change notification when
                // nothing changed.
                if (Equals(serverInfo_, value)) return;
                serverInfo_ = value;
                OnPropertyChanged();
            }
        }
        public About()
        {
            // The call runs off the calling thread, so the constructor returns at once; the setter
            // raises PropertyChanged when the result arrives, and the bound view fills in later.
            Task.Run(() => ServerInfo = Service.Instance.Client.GetServerInfo());
            this.LastException = ExceptionStore.Get(3);
            // LastException is fixed in the constructor, so the command's enabled state stays the
            // same for the life of the instance.
            this.ShowExceptionCommand = new RelayCommand(this.OnShowException, _ => this.LastException != null);
        }

        public ExceptionInfo LastException { get; }

        public System.Windows.Input.ICommand ShowExceptionCommand { get; }

        private void OnShowException(object parameter)
        {
            new ExceptionViewer(this.LastException).ShowDialog(this);
        }

        protected override void DefaultAction(object parameter)
        {
        }
    }
}
