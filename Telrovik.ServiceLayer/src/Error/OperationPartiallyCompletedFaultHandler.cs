/*
 * Maps an OperationPartiallyCompletedException to a fault with an empty detail. The exception
 * message, used as the fault reason, is the only information the client gets about what happened.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Errors;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class OperationPartiallyCompletedFaultHandler : IErrorHandler {
        public bool HandleError(Exception error) {
            return error is OperationPartiallyCompletedException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            if (error is OperationPartiallyCompletedException e) {
                OperationPartiallyCompletedFault faultDetail = new OperationPartiallyCompletedFault();
                // The reply message uses the version passed in and a null action.
                MessageFault messageFault = new FaultException<OperationPartiallyCompletedFault>(faultDetail, e.Message).CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
