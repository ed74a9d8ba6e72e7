/*
 * Carries a return code other than 0 or 10, plus the function name when known;
 * ApiConnector.Execute throws it only when ThrowOnReturnCode is set.
 */
using System;

namespace weldavik.Common.D3.Remote {
    public class ApiReturnCodeException : Exception {
        public ApiReturnCodeException(int code) {
            ReturnCode = code;
        }

        public ApiReturnCodeException(int code, string function) {
            ReturnCode = code;
            Function = function;
        }

        public int ReturnCode { get; private set; }
        public string Function { get; private set; }
    }
}
