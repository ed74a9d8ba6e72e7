/*
 * Follows InnerException links to the deepest exception, returning the exception itself when it
 * has none.
 */
using System;

namespace ReadynessChecker.Helpers
{
    static class Utils
    {
        public static Exception GetMostInnerException(this Exception ex)
        {
            for (; ex.InnerException != null; ex = ex.InnerException) ;
            return ex;
        }
    }
}
