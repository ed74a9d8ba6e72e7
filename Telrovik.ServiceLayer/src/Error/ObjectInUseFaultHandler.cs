/*
 * Maps an ObjectInUseException to a typed ObjectInUseFault.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessObjects.Errors;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class ObjectInUseFaultHandler : IErrorHandler {
        public bool HandleError(Exception error) {
            return error is ObjectInUseException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            if (error is ObjectInUseException e) {
                // The message is copied into the detail and is also used as the fault reason, so a
                // client that reads only the detail still receives it.
                ObjectInUseFault faultDetail = new ObjectInUseFault { Message = e.Message };
                MessageFault messageFault = new FaultException<ObjectInUseFault>(faultDetail, e.Message).CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
