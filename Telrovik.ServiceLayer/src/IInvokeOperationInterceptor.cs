/*
 * Declares a one-method callback contract that receives an operation name and returns nothing, so
 * implementers act only through side effects.
 */
using System.ServiceModel;
using System.Web;

#pragma warning disable CA1822 // Mark members as static
#pragma warning disable US1000 // Avoid 'methods' with 'Public' access modifier in the class
#pragma warning disable US1012 // Avoid methods with no parameter. These are likely to be disposers and may use "Close"
#pragma warning disable US1012 // Avoid methods with no parameter. These are likely to be disposers and may use "Close"
namespace Telrovik.ServiceLayer
{
    /// <summary>
    /// The interface holds no state, so any per-operation tracking must live in the implementing
    /// class.
    /// </summary>
    public interface IInvokeOperationInterceptor
    {
        /// <summary>
        /// Only the operation name is passed, with no arguments or results.
        /// </summary>
        void AfterInvokeOperation(string operationName);
    }
}

#pragma warning restore US1012 // Avoid methods with no parameter. These are likely to be disposers and may use "Close"
#pragma warning restore US1012 // Avoid methods with no parameter. These are likely to be disposers and may use "Close"
#pragma warning restore US1000 // Avoid 'methods' with 'Public' access modifier in the class
#pragma warning restore CA1822 // Mark members as static
