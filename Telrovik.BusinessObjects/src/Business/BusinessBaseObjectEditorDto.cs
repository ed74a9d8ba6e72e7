using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessObjects.Business
{
    /// <summary>
    /// Editor data of a business base object with the groups it can be placed under.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BusinessBaseObjectEditorDto<T, TParent> : EditorDto<T>
    {
        [DataMember]
        public IEnumerable<TParent> Parents { get; set; }
    }
}
