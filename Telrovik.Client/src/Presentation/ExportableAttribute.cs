using System;

namespace Telrovik.Client.Presentation
{
    /// <summary>
    /// Gives informations about the file extension and description 
    /// of a <see cref="DocumentViewModel"/> used for export purpose.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportableAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportableAttribute"/> class.
        /// </summary>
        /// <param name="fileExtension">The file extension for the document created for export purpose.</param>
        /// <param name="fileDescription">The file description for the document created for export purpose.</param>
        public ExportableAttribute(string fileExtension, string fileDescription)
        {
            // Null arguments are rejected, but empty strings are accepted.
            FileExtension = fileExtension ?? throw new ArgumentNullException(nameof(fileExtension));
            FileDescription = fileDescription ?? throw new ArgumentNullException(nameof(fileDescription));
        }

        /// <summary>
        /// Gets the file description for the document created for export purpose.
        /// </summary>
        public string FileDescription { get; }

        /// <summary>
        /// Gets the file extension for the document created for export purpose.
        /// </summary>
        public string FileExtension { get; }
    }
}
