/*
 * Declares an editor contract whose LoadEmpty starts from an IBusinessBaseSummeDto parent and an
 * isConcreteType flag.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.Client.Common;
using System.Windows;

namespace Telrovik.Client.Business.Base
{
    internal interface IBusinessBaseObjectEditor
    {
        void LoadEmpty(IBusinessBaseSummeDto parent, bool isConcreteType);
    }
}
