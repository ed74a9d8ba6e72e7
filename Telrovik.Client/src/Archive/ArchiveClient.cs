/*
 * Opens archive data in a client chosen by the data's runtime type. On first use of ArchiveClient,
 * the assembly is scanned for concrete subclasses of ArchiveClient<T>, and each one is registered
 * under its T with a lazily created instance. A client is therefore built only when data of its
 * type is first opened, and that instance is reused afterwards. SafeOpen fetches the data under a
 * wait cursor with fault handling, then OpenInArchive looks up the client and calls its Open. Data
 * types with no registered client end in an "unsupported archive" dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telrovik.BusinessObjects.Archive;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Utils;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Archive
{
    /// <summary>
    /// Typed base for concrete clients; its T becomes the registry key, so each concrete client
    /// handles exactly one data type.
    /// </summary>
    abstract class ArchiveClient<T> : ArchiveClient where T : ArchiveData, new()
    {
        public abstract void Open(T data, string context = null);
        public override void Open(ArchiveData data, string context = null)
        {
            // Lookups use the exact runtime type as the key, so data arriving through
            // OpenInArchive is always a T; a direct call with another type throws
            // InvalidCastException.
            Open((T)data, context);
        }
    }

    abstract class ArchiveClient
    {
        /// <summary>
        /// Built once by the static initializer; ToDictionary throws if two clients declare the
        /// same T, and that makes type initialization fail.
        /// </summary>
        static readonly IDictionary<Type, Lazy<ArchiveClient>> archiveClients =
            GetArchiveClients().ToDictionary(c => c.Key, c => c.Value);

        public abstract void Open(ArchiveData data, string context = null);

        /// <summary>
        /// Closes the documents this client opened; by default there are none to close.
        /// </summary>
        public virtual void CloseOpened()
        {
        }

        public static IEnumerable<KeyValuePair<Type, Lazy<ArchiveClient>>> GetArchiveClients()
        {
            var types = typeof(ArchiveClient).Assembly.GetTypes().Where(
                    t => !t.IsAbstract && typeof(ArchiveClient).IsAssignableFrom(t) &&
                    AssemblyUtils.ImplementsGenericType(t, typeof(ArchiveClient<>))).ToArray();
            foreach (var archiveType in types)
            {
                var t = archiveType;
                // Walks up from the concrete type to the closed ArchiveClient<X>, since a client
                // may derive from it through intermediate classes; X becomes the key.
                while (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(ArchiveClient<>))
                    t = t.BaseType;
                // archiveType is captured rather than t, so the Lazy creates the concrete client;
                // Activator needs it to have a public parameterless constructor.
                yield return new KeyValuePair<Type, Lazy<ArchiveClient>>(t.GenericTypeArguments[0],
                    new Lazy<ArchiveClient>(() => (ArchiveClient)Activator.CreateInstance(archiveType)));
            }
        }

        private static ArchiveClient GetArchiveClient(Type archiveDataType)
        {
            // Matching is on the exact type, so a subclass of a registered data type finds no
            // client.
            if (archiveClients.TryGetValue(archiveDataType, out var client))
                return client.Value;

            // SafeOpen catches this to show the unsupported-archive dialog.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Get the ArchiveData and opens this data.
        /// Shows a wait cursor during hand over.
        /// Catches well known exceptions and shows error dialogs containing some comprehensible explanations.
        /// </summary>
        /// <typeparam name="T">Any type which implements ArchiveData.</typeparam>
        /// <param name="func">The function which returns ArchiveData.</param>
        public static void SafeOpen<T>(Func<T> func) where T : ArchiveData, new()
        {
            try
            {
                var success = new SafeExecutor()
                    .OnFault<ArchiveDocumentNotFoundFault>("Das Archivdokument wurde nicht gefunden", "Archivdokument nicht gefunden")
                    .OnFault<GenericArchiveFault>("Beim Zugriff auf das Archiv kam es zu einem Fehler", "Fehler beim Zugriff aufs Archiv")
                    .OnOtherFaults("Beim Zugriff auf das Archiv kam es zu einem Fehler", "Fehler beim Zugriff aufs Archiv",
                                   "Im Fehlerprotokoll des Servers finden sich weitere Details.")
                    .TryExecute(() =>
                    {
                        using (new WaitCursor())
                        {
                            return func();
                        }
                    }, out T data);

                // A false result means func produced no data and SafeExecutor handled the fault,
                // so nothing is opened.
                if (!success)
                    return;

                OpenInArchive(data);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Any ArgumentOutOfRangeException reaching here, including one thrown inside a
                // client's Open, shows this same dialog.
                ShowError("Archiv nicht unterstützt", "Das Archiv wird nicht unterstützt",
                          "Der Server hat Daten für ein Archiv zurückgeliefert, das von diesem Programm nicht unterstützt wird.");
            }
        }

        /// <summary>
        /// Opens the archive data with an appropriate archive visualizer.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="archiveData">The archive data object.</param>
        public static void OpenInArchive(ArchiveData archiveData, string context = null)
        {
            // Called outside SafeOpen, an unregistered data type surfaces to the caller as
            // ArgumentOutOfRangeException.
            GetArchiveClient(archiveData.GetType()).Open(archiveData, context);
        }

        protected static void ShowError(string caption, string instructionText, string text)
        {
            Application.Current.MainWindow.ShowDialog(new TaskDialog
            {
                Caption = caption,
                Icon = TaskDialogStandardIcon.Error,
                InstructionText = instructionText,
                Text = text
            });
        }

        protected static void ShowNotFoundError(string text)
        {
            ShowError("Archivdokument nicht gefunden", "Das Archivdokument wurde nicht gefunden", text);
        }
    }
}
