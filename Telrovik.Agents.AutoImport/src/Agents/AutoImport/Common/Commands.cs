/*
 * Provides two shared command instances that act on a path string given as the command parameter:
 * one opens it with its default handler, the other shows an existing file selected in Explorer.
 * Each class passes its static execute and can-execute handlers to the RelayCommand base. Both
 * handlers re-parse the parameter through the class's own GetUri, so no state is kept between
 * calls.
 */
using Telrovik.Umberto.Common;
using Telrovik.Umberto.Common.TaskDialog;
using System;
using System.Diagnostics;
using System.IO;

namespace Telrovik.Agents.AutoImport.Common
{
    internal class OpenCommand : RelayCommand
    {
        protected OpenCommand() : base(OnAction, UriCanExecute)
        {
        }

        private static void OnAction(object parameter)
        {
            var uri = GetUri(parameter);
            try
            {
                // Local files are started by their file-system path and other URIs by their
                // absolute form. Any exception is swallowed, so a failed open shows the user
                // nothing.
                Process.Start(uri.IsFile ? uri.LocalPath : uri.AbsoluteUri);
            }
            catch
            {
            }
        }

        private static bool UriCanExecute(object parameter)
        {
            return GetUri(parameter) != null;
        }

        private static Uri GetUri(object parameter)
        {
            return parameter is string path
                && Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out Uri uri)
                ? uri
                : null;
        }

        public static OpenCommand Instance { get; } = new OpenCommand();
    }

    internal class RevealCommand : RelayCommand
    {
        protected RevealCommand() : base(OnAction, UriCanExecute)
        {
        }

        private static void OnAction(object parameter)
        {
            var uri = GetUri(parameter);
            if (File.Exists(uri.LocalPath))
            {
                // Explorer's /select switch opens the containing folder with the file highlighted,
                // and the path is quoted so spaces survive.
                Process.Start("explorer.exe", "/select, \"" + uri.LocalPath + "\"");
            }
            else
            {
                TaskDialog.Show("Datei anzeigen", Icon.Error, "Die Datei existiert nicht", "Die Datei unter dem Pfad \"" + uri.LocalPath + "\" kann nicht angezeigt werden, da sie nicht existiert.");
            }
        }

        private static bool UriCanExecute(object parameter)
        {
            return GetUri(parameter) != null;
        }

        private static Uri GetUri(object parameter)
        {
            // Unlike OpenCommand, only absolute file URIs qualify, so drive or UNC paths enable
            // the command while relative paths and web addresses disable it.
            return parameter is string path
                && Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out Uri uri)
                && uri.IsAbsoluteUri
                && uri.IsFile
                ? uri
                : null;
        }

        public static RevealCommand Instance { get; } = new RevealCommand();
    }
}
