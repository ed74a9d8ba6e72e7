/*
 * Keeps a per-user disk cache of person pictures, one file per person id, in a folder keyed by the
 * configured server URL. GetPicture serves a cached file while it is younger than twelve hours.
 * Otherwise it asks the service through TryDownloadImage, passing the file's last write time, and
 * either rewrites the file or marks it fresh. GetPictureSource wraps the result as an ImageSource,
 * and ClearPicture removes the file so the next call downloads again. A single static lock
 * serialises refreshes.
 */
using System;
using System.IO;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.Client.Common;
using Telrovik.Client.Extensions;
using Telrovik.Client.ServiceClient;
using System.ServiceModel;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Drawing.Imaging;
using System.Windows.Media;
using Telrovik.BusinessObjects.Staff;

namespace Telrovik.Client.Business.Staff
{
    static class PersonPictureProvider
    {
        private const string FolderName = "PictureCache";
        private static readonly object lockObj = new Object();
        private static readonly TimeSpan cacheLifetime = new TimeSpan(12, 0, 0);

        public static Stream GetPicture(PersonListDto person)
        {
            String path = GetPath(person);
            FileInfo info = new FileInfo(path);
            // The check outside the lock lets fresh cache hits skip locking entirely.
            if(!info.Exists || DateTime.Now - info.LastWriteTime > cacheLifetime)
                lock(lockObj)
                {
                    // FileInfo caches its state, so it is refreshed inside the lock in case
                    // another thread downloaded the file while this one waited.
                    info.Refresh();
                    if(!info.Exists || DateTime.Now - info.LastWriteTime > cacheLifetime)
                        switch(TryDownloadImage(person.Id, path, info.Exists ? info.LastWriteTime : null))
                        {
                            // The file was rewritten, so the cached length and time are refreshed.
                            case true:
                                info.Refresh();
                                break;
                            // A communication failure returns no picture, even when an older
                            // cached file exists.
                            case false:
                                return null;
                            case null:
                                // The server reported no change, so touching the write time
                                // postpones the next query for another twelve hours.
                                info.LastWriteTime = DateTime.Now;
                                break;
                        }
                }
            // A zero-length file means the person has no picture; otherwise the caller owns and
            // must dispose the returned stream.
            if(info.Length <= 0)
                return null;
            return File.OpenRead(path);
        }

        /// <summary>
        /// Returns true after writing a changed picture, null when the server reports no change
        /// since "after", and false on a CommunicationException; other exceptions propagate.
        /// </summary>
        private static bool? TryDownloadImage(int personId, String path, DateTime? after)
        {
            try
            {
                using(PersonPicture result = Service.Instance.Client.GetPersonPicture(new PersonPictureRequest { PersonId = personId, After = after }))
                {
                    if(result.HasChanged)
                    {
                        // The cache folder may not exist yet; FileMode.Create then truncates any
                        // existing file.
                        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                        using(Stream file = File.Open(path, FileMode.Create, FileAccess.Write))
                            result.FileByteStream.CopyTo(file);
                        return true;
                    }
                    else
                        return null;
                }
            }
            catch(CommunicationException)
            {
            }
            return false;
        }

        public static ImageSource GetPictureSource(PersonListDto person)
        {
            using(Stream stream = GetPicture(person))
            {
                if(stream == null)
                    return null;
                else
                    return ImageExtensions.BitmapImageFromStream(stream);
            }
        }

        /// <summary>
        /// Deleting a missing file does not throw, so clearing an uncached person is harmless.
        /// </summary>
        public static void ClearPicture(PersonListDto person) => File.Delete(GetPath(person));

        private static String GetPath(PersonListDto person)
        {
            return System.IO.Path.Combine(Path, person.Id.ToString() + ".pimg");
        }

        /// <summary>
        /// Recomputed on every access; the folder is configuration directory, then PictureCache,
        /// then the SHA-256 of the server URL as 64 hex characters with the dashes removed.
        /// Different servers therefore never share cached files.
        /// </summary>
        private static String Path
        {
            get
            {
                using(SHA256Managed sha = new SHA256Managed())
                {
                    String configPath = GlobalResources.GetConfigurationDirectoryPath(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);
                    String hash = BitConverter
                        .ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(Properties.Settings.Default.URL)))
                        .Replace("-", String.Empty);
                    return System.IO.Path.Combine(configPath, FolderName, hash);
                }
            }
        }
    }
}
