using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security;

namespace Telrovik.Archives.Store
{
    /// <summary>
    /// Hands out archive documents by token: the archives register how a document is read and the
    /// client fetches it with the token it got in the archive data.
    /// </summary>
    public class DocumentStore : IDisposable
    {
        private readonly ConcurrentDictionary<Guid, Func<Stream>> documents = new ConcurrentDictionary<Guid, Func<Stream>>();

        public Guid AddDocument(string path) => AddDocument(() => File.OpenRead(path));

        public Guid AddDocument(Func<Stream> getDocument)
        {
            var token = Guid.NewGuid();
            documents[token] = getDocument;
            return token;
        }

        /// <exception cref="SecurityException">The token was not handed out by this store.</exception>
        public Stream GetDocument(Guid token)
        {
            if (!documents.TryGetValue(token, out var getDocument))
                throw new SecurityException("Für das angeforderte Dokument liegt keine Freigabe vor.");
            return getDocument();
        }

        public void Dispose()
        {
            documents.Clear();
        }
    }
}
