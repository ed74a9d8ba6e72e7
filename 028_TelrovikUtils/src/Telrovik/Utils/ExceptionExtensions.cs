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
    }
}
