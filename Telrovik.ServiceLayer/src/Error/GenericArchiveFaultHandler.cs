/*
 * Maps a GenericArchiveException to a fault with an empty GenericArchiveFault detail and the
 * exception message as its reason.
 */
using Telrovik.Archives.Common;
using Telrovik.BusinessObjects.Archive;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Telrovik.ServiceLayer.Error {
    public class GenericArchiveFaultHandler : IErrorHandler {
        public bool HandleError(Exception error) {
            // No exclusion applies here, so this returns true for every GenericArchiveException.
            // That includes an ArchiveDocumentNotFoundException if that type derives from it.
            return error is GenericArchiveException;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault) {
            // A missing document has its own fault, provided by ArchiveDocumentNotFoundFaultHandler.
            if (error is GenericArchiveException e && !(error is ArchiveDocumentNotFoundException)) {
                GenericArchiveFault faultDetail = new GenericArchiveFault();
                MessageFault messageFault = new FaultException<GenericArchiveFault>(faultDetail, e.Message).CreateMessageFault();
                fault = Message.CreateMessage(version, messageFault, null);
            }
        }
    }
}
