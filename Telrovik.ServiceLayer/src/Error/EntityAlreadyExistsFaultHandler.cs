/*
 * Converts an EntityAlreadyExistsException raised in a WCF service into a typed fault carrying an
 * EntityAlreadyExistsFault detail, with the exception's message as the fault reason; other
 * exception types leave the outgoing fault unchanged.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Errors;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class EntityAlreadyExistsFaultHandler : IErrorHandler {
        public bool HandleError(Exception error) {
            return error is EntityAlreadyExistsException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            if (error is EntityAlreadyExistsException e) {
                EntityAlreadyExistsFault faultDetail = new EntityAlreadyExistsFault();
                // The detail object is freshly constructed, so clients get the explanatory text
                // only through the reason.
                MessageFault messageFault = new FaultException<EntityAlreadyExistsFault>(faultDetail, e.Message).CreateMessageFault();
                // Passing null as the action leaves the fault message without one.
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
