/*
 * Fetches a document's current version from the archive server, stages its files and a WB.DAT
 * descriptor, and opens them in the external viewer; it also shows and closes a notes form for a
 * document. Interop keeps the connection settings from its constructor and builds a fresh
 * connector for each ShowDocument and ShowNotes call. ShowDocument downloads into a
 * telroVikInterop folder under the system temp path and moves the file to display into the
 * viewer's own temp folder. WBDatFile then writes the descriptor that points at that file. The
 * returned handles are what CloseViewer and CloseNotes need to shut the viewer or form again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using weldavik.Common.D3.Domain;
using weldavik.Common.D3.Remote;
using weldavik.Common.D3.Service;
using System.Linq;

namespace weldavik.telroVikInterop
{
    public class Interop
    {
        string host;
        int port;
        string archive;
        string username;
        string password;
        /// <summary>
        /// Passed unchanged to DViewController.SetLoginData, where it becomes the temp entry.
        /// </summary>
        string cryptedLoginData;

        public Interop(string host, int port, string archive, string username, string password, string cryptedLoginData)
        {
            this.host = host;
            this.port = port;
            this.archive = archive;
            this.username = username;
            this.password = password;
            this.cryptedLoginData = cryptedLoginData;
        }

        /// <summary>
        /// Yields a two-letter code; WriteWBDat also stores its first letter as a system property.
        /// </summary>
        private string TranslateStatus(DocumentStatus status)
        {
            switch (status)
            {
                case DocumentStatus.Release:
                    return "Fr";
                case DocumentStatus.Archive:
                    return "Ar";
                case DocumentStatus.Processing:
                    return "Be";
                case DocumentStatus.Verification:
                    return "Pr";
                default:
                    return null;
            }
        }

        private void WriteWBDat (string targetPath, string imageFile, DocumentVersion documentVersion, DocumentType documentType)
        {            
            var wbDatFile = new WBDatFile();
            wbDatFile.File = imageFile;
            wbDatFile.Caption = documentVersion.Document.Id;

            wbDatFile.Properties.Add("Dokumentart", documentVersion.Document.DocTypeLong);
            wbDatFile.Properties.Add("Status", TranslateStatus(documentVersion.Status));            
            wbDatFile.Properties.Add("Bemerkung 1", documentVersion.Document.Text1);
            wbDatFile.Properties.Add("Bemerkung 2", documentVersion.Document.Text2);
            wbDatFile.Properties.Add("Bemerkung 3", documentVersion.Document.Text3);
            wbDatFile.Properties.Add("Bemerkung 4", documentVersion.Document.Text4);
            foreach (var a in documentType.Attributes)
            {                
                // The rename keeps this entry from colliding with the fixed Dokumentart key added
                // above, since Dictionary.Add throws on a duplicate key.
                if (a.Title == "Dokumentart")
                {
                    wbDatFile.Properties.Add("IHK-Dokumentart", documentVersion.Document.Fields[a.Number]);
                }
                else
                {
                    wbDatFile.Properties.Add(a.Title, documentVersion.Document.Fields[a.Number]);
                }
                
            }
            // Only the first letter of the code is kept, so Ar becomes A.
            wbDatFile.SystemProperties.Add("d3-Status", TranslateStatus(documentVersion.Status).Substring(0,1));
            wbDatFile.SystemProperties.Add("d3-Version", documentVersion.Document.VarNumber);
            wbDatFile.SystemProperties.Add("d3-doc_permission", documentVersion.Document.PermissionString);
            wbDatFile.SystemProperties.Add("d3-doc_editor", documentVersion.Editor);
            wbDatFile.SystemProperties.Add("d3-access_key", documentVersion.AccessKey);
            
            wbDatFile.Save(targetPath);
        }

        public ViewerHandle ShowDocument (string docId) 
        {                        
            // Files here are named after the document id, so a repeat call for the same id
            // overwrites them through FileMode.Create.
            var tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telroVikInterop");
            if (!System.IO.Directory.Exists(tempPath)) 
            {
                System.IO.Directory.CreateDirectory(tempPath);
            }           
            
            var connector = new ApiConnector();            
            connector.Host = host;            
            connector.Port = port;
            connector.Archive = archive;            
            connector.User = username;
            connector.Password = password;
            
            var serverConfig = new ServerConfig(connector);
            
            var document = Document.Fetch(docId, connector);                        
            var documentVersion = document.GetCurrentVersion(connector);

            var documentTypes = DocumentType.RetrieveAll(connector);

            // The main file is named docId.extension, for example X1.pdf for id X1 and extension
            // pdf.
            var imageFile = new FileStream(System.IO.Path.Combine(tempPath, docId + "." + documentVersion.Extension), FileMode.Create);
            documentVersion.Download(connector, imageFile);
            imageFile.Close();

            // R1 and P1 are fetched only when the version lists them, and are saved as docId.R1
            // and docId.P1.
            if (documentVersion.DependentDocuments.Contains("R1"))
            {
                var r1File = new FileStream(System.IO.Path.Combine(tempPath, docId + ".R1"), FileMode.Create);
                documentVersion.DownloadDependent(connector, "R1", r1File, serverConfig);
                r1File.Close();
            }

            var hasP1 = documentVersion.DependentDocuments.Contains("P1");
            if (hasP1)
            {
                var p1File = new FileStream(System.IO.Path.Combine(tempPath, docId + ".P1"), FileMode.Create);
                documentVersion.DownloadDependent(connector, "P1", p1File, serverConfig);
                p1File.Close();
            }
            
            // All downloads finish before the viewer starts, so a failed download leaves no viewer
            // open. From here on, any failure closes the viewer and rethrows.
            var dviewcontroller = new DViewController();            
            dviewcontroller.OpenInstance();
            try
            {
            dviewcontroller.SetLoginData(cryptedLoginData, connector, documentTypes, serverConfig);
            

            // P1 takes precedence when present: X1.P1 is moved to the viewer, and X1.pdf stays in
            // the staging folder.
            var imageFileName = string.Format("{0}.{1}", docId, (hasP1 ? "P1" : documentVersion.Extension));
            // The fresh download replaces an earlier file of the document in the viewer temp folder.
            System.IO.File.Delete(System.IO.Path.Combine(dviewcontroller.TempPath, imageFileName));
            // File.Move throws if the target already exists, which the delete above prevents.
            System.IO.File.Move(System.IO.Path.Combine(tempPath, imageFileName), System.IO.Path.Combine(dviewcontroller.TempPath, imageFileName));
            if (documentVersion.DependentDocuments.Contains("R1"))
            {
                System.IO.File.Delete(System.IO.Path.Combine(dviewcontroller.TempPath, docId + ".R1"));
                System.IO.File.Move(System.IO.Path.Combine(tempPath, docId + ".R1"), System.IO.Path.Combine(dviewcontroller.TempPath, docId + ".R1"));
            }
            // WB.DAT stays in the staging folder but points at the moved file in the viewer's
            // folder. The document type is matched by its short name.
            WriteWBDat(System.IO.Path.Combine(tempPath, "WB.DAT"), System.IO.Path.Combine(dviewcontroller.TempPath, imageFileName), documentVersion,documentTypes.Find(d => d.Short == document.DocTypeShort));
            
            dviewcontroller.OpenWBDat(System.IO.Path.Combine(tempPath, "WB.DAT"));
            }
            catch
            {
                dviewcontroller.Close();
                throw;
            }
            // The viewer stays open after return; the caller must pass this handle to CloseViewer
            // to release it.
            return new ViewerHandle() { dview = dviewcontroller };
        }
        
        public void CloseViewer(ViewerHandle handle)
        {
            if (handle == null)
            {
                throw new System.ArgumentNullException();
            }

            handle.dview.Close();
        }

        public NotesHandle ShowNotes (string docId, string telrovikUser) 
        {
            ApiConnector connector = new ApiConnector();
            connector.Host = host;
            connector.Port = port;
            connector.Archive = archive;
            connector.User = username;
            connector.Password = password;

            var h = new NotesHandle();
            // The note text starts with a line naming the telroVik user, ending in CRLF.
            h.form = new NotesForm(connector, docId, string.Format("Notiz aus telroVik von {0}\r\n", telrovikUser));
            // Show returns without waiting, leaving the form open for CloseNotes.
            h.form.Show();

            return h;
        }
        public void CloseNotes (NotesHandle h)
        {
            if (h == null)
            {
                throw new System.ArgumentNullException();
            }

            h.form.Close();            
        }
    }

    public class NotesHandle 
    {
        /// <summary>
        /// Internal, so callers reach the form only through this handle and CloseNotes.
        /// </summary>
        internal NotesForm form;
    }
    public class ViewerHandle
    {
        public DViewController dview;
    }

    /// <summary>
    /// Writes two rows separated by CR LF, with fields divided by byte 1. The header row holds
    /// property names, and the data row holds file, caption and values. Each dictionary's unchanged
    /// key collection is walked twice in the same order, so every value lands in the column of its
    /// name.
    /// </summary>
    class WBDatFile
    {
        private Dictionary<string, string> properties;
        private Dictionary<string, string> systemProperties;
        
        const byte StandardDelimiter = 1;
        const byte SysDelimiter = 2;

        public string File { get; set; }
        public string Caption { get; set; }

        public WBDatFile()
        {
            properties = new Dictionary<string, string>();
            systemProperties = new Dictionary<string, string>();
        }
        public Dictionary<string, string> Properties { get { return properties; } }
        public Dictionary<string, string> SystemProperties { get { return systemProperties; } }

        public void Save(string file)
        {            
            // BinaryWriter.Write(byte[]) writes raw bytes with no length prefix, unlike
            // Write(string), so the output stays plain delimited text.
            var fs = new BinaryWriter(new FileStream(file, FileMode.Create));

            var encoding = Encoding.GetEncoding(1252); // ANSI Charset
           
            // This extra leading delimiter gives the header two empty columns that line up with
            // file and caption. With property A and system property B, the bytes are 01 01 A 01 02
            // B CR LF, then file 01 caption 01 valueA 01 valueB.
            fs.Write(StandardDelimiter);
            var propertyNames = Properties.Keys;
            var systemPropertyNames = SystemProperties.Keys;
            foreach (var prop in propertyNames)
            {
                fs.Write(StandardDelimiter);
                fs.Write(encoding.GetBytes(prop));
            }
            foreach (var prop in systemPropertyNames)
            {
                fs.Write(StandardDelimiter);
                // Byte 2 right after the delimiter marks a system property name.
                fs.Write(SysDelimiter);
                fs.Write(encoding.GetBytes(prop));
            }
            
            fs.Write((byte)'\r');
            fs.Write((byte)'\n');
            fs.Write(encoding.GetBytes(File));
            fs.Write(StandardDelimiter);            
            fs.Write(encoding.GetBytes(Caption));

            foreach (var propertyName in propertyNames)
            {
                fs.Write(StandardDelimiter);
                // A null value still writes its delimiter, leaving an empty column so that later
                // values stay aligned.
                if (properties[propertyName] != null)
                {
                    fs.Write(encoding.GetBytes(properties[propertyName]));
                }
            }
            foreach (var propertyName in systemPropertyNames)
            {
                fs.Write(StandardDelimiter);
                if (systemProperties[propertyName] != null)
                {
                    fs.Write(encoding.GetBytes(systemProperties[propertyName]));
                }
            }
            // No line break follows the data row.
            fs.Close();
        }
    }
}
