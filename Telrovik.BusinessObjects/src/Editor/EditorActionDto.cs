using System;
using System.Runtime.Serialization;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.BusinessObjects.Editor
{
    /// <summary>
    /// An action an editor offers, such as opening a URL built from the object's values.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EditorActionDto : MinimalDto
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string EntityType { get; set; }
        [DataMember]
        public string Action { get; set; }

        /// <summary>
        /// The program, file or address the action opens: the first part of Action, in quotes
        /// when it contains spaces.
        /// </summary>
        public string FilePathOrUrl => SplitAction().Path;

        /// <summary>
        /// The rest of Action, handed to the program as its arguments.
        /// </summary>
        public string Arguments => SplitAction().Arguments;

        private (string Path, string Arguments) SplitAction()
        {
            string action = Action?.Trim();
            if (string.IsNullOrEmpty(action))
                return (null, null);
            int end = action.StartsWith("\"") ? action.IndexOf('"', 1) : action.IndexOf(' ');
            if (end < 0)
                return (action.Trim('"'), null);
            return (action.Substring(0, end + (action[0] == '"' ? 1 : 0)).Trim('"'), action.Substring(end + 1).Trim());
        }

        public override string ToString() => Name;
    }
}
