using System;
using System.IO;
using System.Xml.Serialization;

namespace Telrovik.Client.Common
{
    /// <summary>
    /// Keeps the last unexpected error of the client in the user's configuration folder, so it can
    /// be shown in the About dialog later.
    /// </summary>
    internal static class ExceptionStore
    {
        private static string FilePath => GlobalResources.GetConfigurationPath("lastexception.xml");

        public static void Save(Exception exception)
        {
            try
            {
                using (var stream = File.Create(FilePath))
                    new XmlSerializer(typeof(ExceptionInfo)).Serialize(stream, new ExceptionInfo(exception));
            }
            catch (IOException)
            {
                // An error that cannot be recorded is not recorded.
            }
        }

        /// <summary>
        /// The recorded error if it happened within the given number of days, else null.
        /// </summary>
        public static ExceptionInfo Get(int maxAgeInDays)
        {
            if (!File.Exists(FilePath))
                return null;
            ExceptionInfo info;
            using (var stream = File.OpenRead(FilePath))
                info = (ExceptionInfo)new XmlSerializer(typeof(ExceptionInfo)).Deserialize(stream);
            return info.Time >= DateTime.Now.AddDays(-maxAgeInDays) ? info : null;
        }

        /// <summary>
        /// Type, message and stack trace of an error and of the errors inside it.
        /// </summary>
        [Serializable]
        public class ExceptionInfo
        {
            public ExceptionInfo()
            {
            }

            public ExceptionInfo(Exception exception)
            {
                Time = DateTime.Now;
                TypeName = exception.GetType().FullName;
                Message = exception.Message;
                StackTrace = exception.StackTrace;
                if (exception.InnerException != null)
                    InnerException = new ExceptionInfo(exception.InnerException);
            }

            public DateTime Time { get; set; }

            public string TypeName { get; set; }

            public string Message { get; set; }

            public string StackTrace { get; set; }

            public ExceptionInfo InnerException { get; set; }
        }
    }
}
