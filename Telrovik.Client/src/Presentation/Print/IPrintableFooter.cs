/*
 * Extends IPrintable with a footer returned as plain text.
 */
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation.List;
using System.Windows;
using Telrovik.Client.Common;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Print
{
    internal interface IPrintableFooter : IPrintable
    {
        /// <summary>
        /// Because it inherits every IPrintable member, an IPrintableFooter can be passed anywhere
        /// an IPrintable is accepted.
        /// </summary>
        string GetPrintFooter();
    }
}
