/*
 * Turns an ArchiveDocumentNotFoundException into a typed fault. The fault carries an empty
 * ArchiveDocumentNotFoundFault detail and uses the exception message as its reason.
 */
using Telrovik.Archives.Common;
using Telrovik.BusinessObjects.Archive;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class ArchiveDocumentNotFoundFaultHandler : IErrorHandler {
        /// <summary>
        /// Returns true only for this exception type and false for every other error.
        /// </summary>
        public bool HandleError(Exception error) {
            return error is ArchiveDocumentNotFoundException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            // Any other exception leaves the fault parameter untouched, so a fault set elsewhere
            // stays in place.
            if (error is ArchiveDocumentNotFoundException e) {
                ArchiveDocumentNotFoundFault faultDetail = new ArchiveDocumentNotFoundFault();
                MessageFault messageFault = new FaultException<ArchiveDocumentNotFoundFault>(faultDetail, e.Message).CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
