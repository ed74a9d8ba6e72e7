/*
 * Attached to the service class, this behavior hooks into dispatch when the host opens. On every
 * channel it registers a set of error handlers, each of which turns one business exception into
 * its contract fault. Then it replaces the invoker of every operation with a wrapper that keeps
 * the old invoker and the operation name.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Telrovik.ServiceLayer.Error;

namespace Telrovik.ServiceLayer
{
    /// <summary>
    /// Turns the business exceptions into the faults the contracts declare and runs every
    /// operation through <see cref="CallerOperationInvoker"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TelrovikServiceBehaviorAttribute : Attribute, IServiceBehavior
    {
        /// <summary>
        /// The host calls this before dispatch is built. There is nothing to check here, so it is
        /// left empty.
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>
        /// No binding parameters are needed, so it adds nothing.
        /// </summary>
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Runs once per channel dispatcher, so every endpoint of the host gets the same
            // handlers.
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                // Each handler provides its fault only for its own exception; GenericArchive comes
                // before ArchiveDocumentNotFound, whose exception derives from it.
                channelDispatcher.ErrorHandlers.Add(new EntityAlreadyExistsFaultHandler());
                channelDispatcher.ErrorHandlers.Add(new EntityNotFoundFaultHandler());
                channelDispatcher.ErrorHandlers.Add(new ObjectInUseFaultHandler());
                channelDispatcher.ErrorHandlers.Add(new OperationPartiallyCompletedFaultHandler());
                channelDispatcher.ErrorHandlers.Add(new ValidationFaultHandler());
                channelDispatcher.ErrorHandlers.Add(new DuplicateRechnungTransferredFaultHandler());
                channelDispatcher.ErrorHandlers.Add(new GenericArchiveFaultHandler());
                channelDispatcher.ErrorHandlers.Add(new ArchiveDocumentNotFoundFaultHandler());

                foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                {
                    foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
                    {
                        // The old invoker is wrapped rather than replaced, so the operation still
                        // runs. The name passed here is the name the wrapper hands on, and the
                        // service's AfterInvokeOperation matches on it.
                        operation.Invoker = new CallerOperationInvoker(operation.Invoker, operation.Name);
                    }
                }
            }
        }
    }
}
