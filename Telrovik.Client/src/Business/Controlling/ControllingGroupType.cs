/*
 * Lists the controlling group kinds; None, at zero, is the default value and is the only member
 * with a display name, (keine).
 */
using Telrovik.Client.Common;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.BusinessObjects.Common;
using Telrovik.Client.Presentation;
using System.Windows.Controls;
using Telrovik.Client.Presentation.List;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.Client.Business.Controlling
{
    public enum ControllingGroupType
    {
        [Display(Name = "(keine)")] None = 0,
        Bilanzposition = 1,
        Finanzposition = 2,
        /// <summary>
        /// Numbers are explicit and out of declaration order, so a cast maps by number and not by
        /// position: (ControllingGroupType)6 is Kontengruppe, which is declared third. Renumbering
        /// a member changes what any stored integer means.
        /// </summary>
        Kontengruppe = 6,
        Kostenstelle = 3,
        Kostenträger = 4,
        Projekt = 5,
        Leistungstyp = 7,
        Leistungsgruppe = 8,
    }
}
