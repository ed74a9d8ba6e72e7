/*
 * Maps a DtoValidationException to a typed ValidationFault.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Errors;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class ValidationFaultHandler : IErrorHandler {
        public bool HandleError(Exception error) {
            return error is DtoValidationException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            if (error is DtoValidationException e) {
                // The exception's Errors collection is assigned to the detail as it is. The client
                // therefore receives the individual validation errors as well as the message,
                // which serves as the reason.
                ValidationFault faultDetail = new ValidationFault { Errors = e.Errors };
                MessageFault messageFault = new FaultException<ValidationFault>(faultDetail, e.Message).CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
