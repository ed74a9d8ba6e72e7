using System;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.Threading;
using Telrovik.Repository;

namespace Telrovik.ServiceLayer
{
    /// <summary>
    /// Runs an operation as its caller: the thread's principal is the identity of the call's
    /// security context (read by Telrovik.Shared.ThreadUserContextProvider), and the call works
    /// on a fresh repository context of its thread. Afterwards a service implementing
    /// <see cref="IInvokeOperationInterceptor"/> is told which operation ran.
    /// </summary>
    internal class CallerOperationInvoker : IOperationInvoker
    {
        private readonly IOperationInvoker invoker;
        private readonly string operationName;

        public CallerOperationInvoker(IOperationInvoker invoker, string operationName)
        {
            this.invoker = invoker;
            this.operationName = operationName;
        }

        public bool IsSynchronous => invoker.IsSynchronous;

        public object[] AllocateInputs() => invoker.AllocateInputs();

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            BeginCall();
            var result = invoker.Invoke(instance, inputs, out outputs);
            (instance as IInvokeOperationInterceptor)?.AfterInvokeOperation(operationName);
            return result;
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            BeginCall();
            return invoker.InvokeBegin(instance, inputs, callback, state);
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            var value = invoker.InvokeEnd(instance, out outputs, result);
            (instance as IInvokeOperationInterceptor)?.AfterInvokeOperation(operationName);
            return value;
        }

        private static void BeginCall()
        {
            // Without a security context (no transport or message security) the host's principal
            // stays.
            IIdentity identity = ServiceSecurityContext.Current?.PrimaryIdentity;
            if (identity != null)
                Thread.CurrentPrincipal = new GenericPrincipal(identity, null);
            // The context of an earlier call on this pooled thread would serve stale entities.
            RepositoryHelper.DisposeCurrentContext();
        }
    }
}
