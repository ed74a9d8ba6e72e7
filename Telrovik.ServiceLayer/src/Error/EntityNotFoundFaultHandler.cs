/*
 * Maps an EntityNotFoundException to a fault with an empty EntityNotFoundFault detail, using the
 * exception message as the fault reason.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Errors;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class EntityNotFoundFaultHandler : IErrorHandler {
        public bool HandleError(Exception error) {
            return error is EntityNotFoundException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            // Other exception types fall through and leave the fault parameter as it was.
            if (error is EntityNotFoundException e) {
                EntityNotFoundFault faultDetail = new EntityNotFoundFault();
                MessageFault messageFault = new FaultException<EntityNotFoundFault>(faultDetail, e.Message).CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
