/*
 * Drives an external viewer through its COM automation object. OpenInstance creates the object and
 * must run before any other member. SetLoginData hands the viewer an INI-style text describing the
 * user, groups and document types, and OpenWBDat asks it to load a WB.DAT file. Close releases the
 * object and sets the field to null, so later calls fail until OpenInstance runs again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using weldavik.Common.D3.Domain;
using weldavik.Common.D3.Remote;
using weldavik.Common.D3.Service;
using dview;


namespace weldavik.telroVikInterop
{
    public class DViewController
    {
        private App app;

        public void OpenInstance() 
        {            
            app = new dview.App();
            app.SetPersistent(true);
        }

        public void Close()
        {
            app.SetPersistent(false);
            // SetPersistent(false) must come before this release, because the object cannot be
            // used once released.
            Marshal.ReleaseComObject(app);
            app = null;
        }

        /// <summary>
        /// Translates domain data types into viewer attribute data types
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns>D3-Attribute-Datatype</returns>
        private string DataTypeToD3(DataType dataType)
        {            
            // Any other value yields null, which string.Format in SetLoginData writes as an empty
            // docDataType entry.
            switch (dataType)
            {
                case DataType.Character:
                    return "C";
                case DataType.Date:
                    return "D";
                case DataType.Money:
                    return "M";
                case DataType.Numeric:
                    return "N";
                default:
                    return null;
            }
        }

        public void SetLoginData(string cryptedLoginData, IApiConnector connector, IEnumerable<DocumentType> documentTypes, ServerConfig serverConfig)
        {
            // The text has a [general] section, a [group] section, then one [doctype:short]
            // section per type, each followed by one [doctype:short:number] section per attribute.
            // Only the first two sections are followed by a blank line.
            var loginData = new StringBuilder();
            loginData.AppendLine("[general]");
            loginData.AppendLine("source=EDF");
            loginData.AppendLine(string.Format("user={0}", connector.User));
            loginData.AppendLine("language=049");
            loginData.AppendLine("LanguageExt=DEU");            
            loginData.AppendLine(string.Format(@"SUFFIX_ABH_ARCHIV_DREIZIFFRIG={0}", serverConfig.SuffixAbhArchivDreiziffrig ? "1" : "0"));
            loginData.AppendLine(string.Format("temp={0}", cryptedLoginData));

            // Plant, department, email and real name come from a server lookup of the connector's
            // user, not from the arguments.
            var user = User.CurrentUser(connector);

            loginData.AppendLine(string.Format("plant={0}", user.Plant));            
            loginData.AppendLine(string.Format("department={0}", user.Department));            
            loginData.AppendLine(string.Format("email={0}", user.Email));            
            loginData.AppendLine(string.Format("realname={0}", user.RealName));            
            loginData.AppendLine(string.Format("Archivename={0}", connector.Archive));            
            loginData.AppendLine();

            loginData.AppendLine("[group]");
            var groups = Group.FetchAll(connector);
            // Keys are 1-based positions in the fetched list, so groups A and B become 1=A and
            // 2=B.
            for (int i = 0;  i < groups.Count; i++)
            {
                loginData.AppendLine(string.Format("{0}={1}", i + 1, groups[i].Name));
            }

            loginData.AppendLine();
            
            foreach (var documentType in documentTypes)
            {
                loginData.AppendLine(string.Format("[doctype:{0}]", documentType.Short));
                loginData.AppendLine(string.Format("doctypelong={0}", documentType.Long));
                loginData.AppendLine(string.Format("doctypeshort={0}", documentType.Short));
                // Any type other than Document is written as a.
                loginData.AppendLine(string.Format("doctypetype={0}", documentType.Type == DocumentTypeType.Document ? "d" : "a"));
                loginData.AppendLine(string.Format("doctypejukebox={0}", documentType.Jukebox ? "1" : "0"));
                foreach (var attribute in documentType.Attributes)
                {
                    loginData.AppendLine(string.Format("[doctype:{0}:{1}]", documentType.Short, attribute.Number));
                    loginData.AppendLine(string.Format("fieldnumber={0}", attribute.Number));
                    loginData.AppendLine(string.Format("ReposID={0}", attribute.RepositoryId));                   
                    loginData.AppendLine(string.Format("doctitle={0}", attribute.Title));
                    loginData.AppendLine(string.Format("docDataType={0}", DataTypeToD3(attribute.DataType)));
                }
            }

            app.SetLoginData(loginData.ToString());
        }

        public void OpenWBDat(string wbDatFile)
        {
            // Sends two bracketed commands in one DDE call: ActivateFirst, then Add_WB_DAT with
            // the path placed between the parentheses as given.
            app.DDE_Execute("[ActivateFirst()][Add_WB_DAT(" + wbDatFile + ")]");
        }

        public string TempPath
        {
            get 
            {
                // Queried from the viewer on each read, so it needs an open instance.
                return app.GetTempPath();
            }
        }
    }
}
