/*
 * Turns a DuplicateRechnungTransferredException into a typed fault whose reason is the exception
 * message.
 */
using Telrovik.BusinessLogicLayer.Rechnung.Exceptions;
using Telrovik.BusinessObjects.Rechnung;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class DuplicateRechnungTransferredFaultHandler : IErrorHandler {
        public bool HandleError(Exception error) {
            return error is DuplicateRechnungTransferredException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            if (error is DuplicateRechnungTransferredException e) {
                // Unlike the sibling handlers, this one does not build the detail itself. It takes
                // the detail from the exception's GetFault, so the fault carries whatever data the
                // exception was built with.
                DuplicateRechnungTransferredFault faultDetail = e.GetFault();
                MessageFault messageFault = new FaultException<DuplicateRechnungTransferredFault>(faultDetail, e.Message).CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
