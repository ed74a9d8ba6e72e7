/*
 * Declares an object that opens asynchronously through Open.
 */
using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Presentation.List;
using System.Windows;
using Telrovik.Client.Common;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Print;
using System.Linq.Expressions;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation
{
    internal interface IOpenable
    {
        /// <summary>
        /// Awaiting the returned Task lets a caller observe completion and any exception thrown
        /// while opening.
        /// </summary>
        Task Open();
    }
}
