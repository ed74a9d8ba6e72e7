using Telrovik.BusinessObjects;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common.Conditions;
using Telrovik.Client.Services;
using Telrovik.Client.Presentation.Field;
using Telrovik.Client.Presentation.List;
using System.Windows;
using Telrovik.BusinessObjects.Client;
using Telrovik.Client.Common;
using Telrovik.BusinessObjects.Common.Searches;
using Microsoft.Win32;
using System.Windows.Controls;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Export;
using System.ComponentModel.DataAnnotations;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Presentation.Export
{
    internal interface IProvidesDataType
    {
        Telrovik.Client.Presentation.Export.DataType DataType { get; }
    }
}
