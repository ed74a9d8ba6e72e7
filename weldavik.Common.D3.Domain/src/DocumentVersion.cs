/*
 * Describes one version of a document in a given status and downloads its main file or a dependent
 * file through the connector. The remote file name depends on the status: release and verification
 * use the id plus an optional extension, processing adds the editor's folder, and archive versions
 * append the archive index. The access key and id come from the owning Document unless set
 * explicitly, so Document must be set before either is read or a download runs. For dependent
 * files, the archive suffix width comes from the caller or from a ServerConfig lookup.
 */
using System;
using System.Linq;
using weldavik.Common.D3.Remote;
using weldavik.Common.D3.Service;
using System.IO;

namespace weldavik.Common.D3.Domain {
    /// <summary>
    /// Document Parts always belong to a document and represent the current main document or dependent documents
    /// </summary>
    public class DocumentVersion {
        public DocumentStatus Status { get; set; }
        /// <summary>
        /// Back reference used for the id and for choosing the access key; FillFromApiRow and
        /// GetLatestArchiveVersion set it to the owning document.
        /// </summary>
        public Document Document { get; set; }

        /// <summary>
        /// Contains the extensions of this document's dependent documents.
        /// </summary>
        public string[] DependentDocuments { get; set; }
        /// <summary>
        /// Main file extension; the public Download passes it on only for Processing versions.
        /// </summary>
        public string Extension { get; set; }
        /// <summary>
        /// Set only for Processing and Verification versions; the Processing download path is built
        /// from it.
        /// </summary>
        public string Editor { get; set; }

        /// <summary>
        /// While this is null, the key is taken from the document according to Status.
        /// </summary>
        private string _explicitAccessKey = null;
        public string AccessKey
        {
            get
            {
                if (_explicitAccessKey != null) return _explicitAccessKey;
                // Each status picks the document key carrying its own letter; for example, a
                // Release version uses AccessKeyF.
                switch (this.Status)
                {
                    case DocumentStatus.Release: return this.Document.AccessKeyF;
                    case DocumentStatus.Archive: return this.Document.AccessKeyA;
                    case DocumentStatus.Processing: return this.Document.AccessKeyB;
                    case DocumentStatus.Verification: return this.Document.AccessKeyP;
                }
                return null;
            }
            set
            {
                _explicitAccessKey = value;
            }
        }


        /// <summary>
        /// Set for archive versions and appended to the archived file name.
        /// </summary>
        public int ArchiveIndex { get; set; }
        public DateTime ArchiveDate { get; set; }

        private string _explicitDocId = null;
        public string DocId
        {
            get
            {
                // An explicitly set id wins; otherwise the owning document's id is used, so
                // Document must not be null here.
                if (_explicitDocId != null) return _explicitDocId;
                return Document.Id;
            }
            set
            {
                _explicitDocId = value;
            }
        }

        /// <summary>
        /// An empty ext selects the main file and a non-empty ext selects that dependent or working
        /// file. The second connector argument is the long English status name.
        /// </summary>
        private void Download(IApiConnector connector, string ext, Stream toStream, bool suffixDreiziffrig) {
            
            switch (this.Status) {
                case DocumentStatus.Release:
                    connector.Download(DocId + (String.IsNullOrEmpty(ext) ? "" : "." + ext), StatusUtil.StatusToLongEnglishStatus(Status), AccessKey, toStream);
                    break;
                case DocumentStatus.Processing:
                    // Processing files are addressed under the editor's folder as Editor\Id.ext,
                    // and the dot is written even when ext is empty.
                    connector.Download(String.Format(@"{0}\{1}.{2}", Editor, DocId, ext), StatusUtil.StatusToLongEnglishStatus(Status), AccessKey, toStream);
                    break;
                case DocumentStatus.Verification:
                    connector.Download(DocId + (String.IsNullOrEmpty(ext) ? "" : "." + ext), StatusUtil.StatusToLongEnglishStatus(Status), AccessKey, toStream);
                    break;
                case DocumentStatus.Archive:
                    // Archived files carry the archive index as a suffix. With ext pdf and index
                    // 7, the name is Id.pdf007 when suffixDreiziffrig is set and Id.pdf7
                    // otherwise; the main file is Id.7.
                    if (!String.IsNullOrEmpty(ext)) {
                        String archiveDependName = DocId + ".";
                        if (suffixDreiziffrig) {
                            archiveDependName += ext + ArchiveIndex.ToString("000");
                        }
                        else {
                            archiveDependName += ext + ArchiveIndex;
                        }
                        connector.Download(archiveDependName, StatusUtil.StatusToLongEnglishStatus(Status), AccessKey, toStream);
                    }
                    else {
                        connector.Download(String.Format("{0}.{1}", DocId, ArchiveIndex), StatusUtil.StatusToLongEnglishStatus(Status), AccessKey, toStream);
                    }
                    break;
            }

        }
        /// <summary>
        /// Only a Processing version passes its extension, because its working file is named
        /// Editor\Id.ext. The other statuses fetch the main file by id alone, so the suffix flag
        /// has no effect.
        /// </summary>
        public void Download(IApiConnector connector, Stream toStream) {
            Download(connector, Status == DocumentStatus.Processing ? Extension : "", toStream, false);
        }

        /// <summary>
        /// Throws for an empty extension or one not listed in DependentDocuments, so the connector
        /// is not called for a file this version does not list.
        /// </summary>
        public void DownloadDependent(IApiConnector connector, string dependentExtension, Stream toStream, bool suffixDreiziffrig) {
            if (String.IsNullOrEmpty(dependentExtension)) {
                throw new ArgumentNullException("dependentExtension");
            }
            if (!DependentDocuments.Contains(dependentExtension)) {
                throw new ArgumentException("Ein abhängiges Dokument mit dieser Endung existiert in dieser Version nicht.");
            }
            this.Download(connector, dependentExtension, toStream, suffixDreiziffrig);
        }
        /// <summary>
        /// Takes the suffix setting from a caller-held ServerConfig so its cached value can be
        /// reused across downloads; unlike the overload above, it does not check the extension.
        /// </summary>
        public void DownloadDependent(IApiConnector connector, string dependentExtension, Stream toStream, ServerConfig serverConfig) {
            Download(connector, dependentExtension, toStream, serverConfig.SuffixAbhArchivDreiziffrig);
        }
        /// <summary>
        /// Creates a new ServerConfig on each call, so every download first runs its own config
        /// lookup.
        /// </summary>
        public void DownloadDependent(IApiConnector connector, string dependentExtension, Stream toStream) {
            var srvConfig = new ServerConfig(connector);
            Download(connector, dependentExtension, toStream, srvConfig.SuffixAbhArchivDreiziffrig);
        }
    }
}
