// Stand-in for Varial's import web service: Telrovik.Finance's IVarialImport over BasicHttpBinding without
// security, as VarialClient calls it. ImportData takes one serialized SingleTransactionType; its
// login (user and password) must be the stand-in's, else the call ends in a fault, which the
// client reports as PostFailedException. A document taken is kept as it came, <n>.xml in the
// folder (n the first number free there); the operation answers nothing, as the contract says.
using System;
using System.IO;
using System.ServiceModel;
using System.Xml.Serialization;
using Telrovik.Finance.TransferObjects;
using Telrovik.Finance.Varial;

namespace VarialImportServer
{
    public class Server : IDisposable
    {
        private readonly ServiceHost host;

        /// <summary>
        /// Serves the import at http://127.0.0.1:port/ to the login user with password, keeping the
        /// documents in folder.
        /// </summary>
        public Server(string folder, int port, string user, string password)
        {
            Address = $"http://127.0.0.1:{port}/";
            host = new ServiceHost(new Import(folder, user, password));
            host.AddServiceEndpoint(typeof(IVarialImport), new BasicHttpBinding(), Address);
            host.Open();
        }

        public string Address { get; }

        public void Dispose() => host.Close();

        // Mono's dispatcher sends a fault's own text only with the exception's details.
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
        private class Import : IVarialImport
        {
            private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(SingleTransactionType));
            private readonly string folder;
            private readonly string user;
            private readonly string password;

            public Import(string folder, string user, string password)
            {
                this.folder = folder;
                this.user = user;
                this.password = password;
            }

            public void ImportData(string data)
            {
                var login = ((SingleTransactionType)Serializer.Deserialize(new StringReader(data))).Login;
                if (login?.User != user || login.Password != password)
                    throw new FaultException("Anmeldung fehlgeschlagen: Benutzer oder Passwort ist falsch.");
                lock (this)
                {
                    var number = 1;
                    while (File.Exists(Path.Combine(folder, $"{number}.xml")))
                        number++;
                    File.WriteAllText(Path.Combine(folder, $"{number}.xml"), data);
                }
            }
        }
    }
}
