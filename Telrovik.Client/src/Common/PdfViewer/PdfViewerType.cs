/*
 * Chooses between three PDF viewer kinds; Acrobat is the default.
 */
namespace Telrovik.Client.Common.PdfViewer
{
    internal enum PdfViewerType
    {
        Acrobat,
        WebView2,
        External
    }
}
