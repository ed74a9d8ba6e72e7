using System;

namespace Telrovik.Utils
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The innermost exception of the InnerException chain; ex itself when it has none.
        /// </summary>
        public static Exception GetMostInnerException(this Exception ex)
        {
            for (; ex.InnerException != null; ex = ex.InnerException) ;
            return ex;
        }

        /// <summary>
        /// The messages of ex and its inner exceptions, one per line.
        /// </summary>
        public static string GetMessages(this Exception ex)
        {
            var messages = new System.Collections.Generic.List<string>();
            for (; ex != null; ex = ex.InnerException)
                messages.Add(ex.Message);
            return string.Join(Environment.NewLine, messages);
        }
    }
}
