/*
 * Opens archive documents in an external viewer through an interop client and closes them again
 * later. GetClient keeps one interop connection and rebuilds it whenever any of the six connection
 * values in the passed data differ from the cached ones. Open shows each document ID and records
 * the returned viewer handle. CloseOpened closes every recorded handle and forgets it. Handles
 * pile up across Open calls until CloseOpened runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telrovik.BusinessObjects.Archive;

namespace Telrovik.Client.Archive
{
    internal class D3ArchiveClient : ArchiveClient<D3ArchiveData>
    {
        /// <summary>
        /// Holds the handle from every successful ShowDocument call until CloseOpened removes it.
        /// </summary>
        private readonly List<weldavik.telroVikInterop.ViewerHandle> viewerHandles = new List<weldavik.telroVikInterop.ViewerHandle>();

        private string clientArchive;
        private string clientHash;
        private string clientHost;
        private int clientPort;
        private string clientPassword;
        private string clientUser;

        private weldavik.telroVikInterop.Interop client;

        /// <summary>
        /// Example: a second call with the same host but another port creates a new Interop and
        /// overwrites all six cached fields.
        /// </summary>
        weldavik.telroVikInterop.Interop GetClient(D3ArchiveData data)
        {
            if (client == null || !ClientEquals(data))
            {
                client = new weldavik.telroVikInterop.Interop(data.Host, data.Port, data.Archive, data.User, data.Password, data.Hash);
                clientArchive = data.Archive;
                clientHash = data.Hash;
                clientHost = data.Host;
                clientPort = data.Port;
                clientPassword = data.Password;
                clientUser = data.User;
            }
            return client;
        }

        /// <summary>
        /// Uses string == (ordinal value equality), so two null values count as equal.
        /// </summary>
        bool ClientEquals(D3ArchiveData data)
            => (data.Archive == clientArchive
                && data.Hash == clientHash
                && data.Host == clientHost
                && data.Password == clientPassword
                && data.Port == clientPort
                && data.User == clientUser);

        public override void Open(D3ArchiveData data, string context = null)
        {
            // A failure on one ID ends the loop with a single error dialog, and handles already
            // added stay in the list.
            try
            {
                foreach (var documentId in data.DocumentIds)
                {
                    var viewerHandle = GetClient(data).ShowDocument(documentId);
                    viewerHandles.Add(viewerHandle);
                }
            }
            catch (Exception ex)
            {
                ShowError("Öffnen fehlgeschlagen", "Das Archivdokument konnte nicht geöffnet werden", ex.Message);
            }
        }

        public override void CloseOpened()
        {
            // Iterates a copy because removing from the list being enumerated would throw.
            foreach (var viewerHandle in viewerHandles.ToArray())
            {
                try
                {
                    viewerHandle.dview.Close();
                }
                catch { }
                finally
                {
                    // Runs even when Close throws, so the list always ends empty.
                    viewerHandles.Remove(viewerHandle);
                }
            }
        }
    }
}
