/*
 * Bundles a UmlagePreviewDto with a WCF FaultException. No message reaches the base Exception, so
 * the default Message applies and the details sit only in both properties.
 */
using System;
using System.ServiceModel;
using Telrovik.BusinessObjects.Controlling.Umlagen;

namespace Telrovik.Client.Business.Controlling.Umlagen
{
  [Serializable]
  internal class CopyUmlageException : Exception
  {
    public CopyUmlageException(UmlagePreviewDto umlage, FaultException faultException)
    {
      this.Umlage = umlage;
      this.FaultException = faultException;
    }

    public UmlagePreviewDto Umlage { get; private set; }
    public FaultException FaultException { get; private set; }
  }
}
