using System;
using Telrovik.BusinessObjects;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Telrovik.Agents.Utils
{
    public static class CommunicationUtils
    {
        private static string GetCleanServerUrl(string baseUrl)
        {
            Uri uri = new Uri(baseUrl);

            string endPath = string.Empty;
            if (uri.Segments[uri.Segments.Length - 1].EndsWith("/"))
            {
                endPath = "TelrovikAgentsService.svc";
                // For location only specified host (like http://server/) we need also add telrovik/ segment
                if (uri.Segments.Length == 1)
                    endPath = "telrovik/" + endPath;

                // Base URLs without a trailing slash get one before the file name, so segments are
                // never glued together.
                if (!baseUrl.EndsWith("/"))
                    endPath = "/" + endPath;
            }

            return baseUrl + endPath;
        }

        public static ChannelFactory<ITelrovikAgentsService> CreateAgentsServiceChannelFactory(string baseUrl, string token)
        {
            string url = GetCleanServerUrl(baseUrl);

            Binding binding;
            // Plain http:// gets a BasicHttpBinding without security (the stand-in for IIS serves
            // that); any other scheme than net.tcp falls through to WSHttpBinding, with transport
            // security plus a user-name message credential.
            if (url.StartsWith("http://"))
            {
                binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            }
            else if (url.StartsWith("net.tcp://"))
            {
                NetTcpBinding tcpBinding = new NetTcpBinding(SecurityMode.TransportWithMessageCredential, true);
                // Lifts the default receive limit so large replies are not rejected.
                tcpBinding.MaxReceivedMessageSize = int.MaxValue;
                tcpBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                binding = tcpBinding;
            }
            else
            {
                WSHttpBinding httpBinding = new WSHttpBinding(SecurityMode.TransportWithMessageCredential, true);
                httpBinding.MaxReceivedMessageSize = int.MaxValue;
                httpBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                binding = httpBinding;
            }

            EndpointAddress endpointAddress = new EndpointAddress(url);
            ChannelFactory <ITelrovikAgentsService > cf = new ChannelFactory<ITelrovikAgentsService>(binding, endpointAddress);
            // The first 8 characters of the token are the user name and the rest is the password;
            // a token shorter than 8 characters yields two empty strings, and exactly 8 gives an
            // empty password.
            cf.Credentials.UserName.UserName = token.Length >= 8 ? token.Substring(0, 8) : string.Empty;
            cf.Credentials.UserName.Password = token.Length > (8) ? token.Substring(8) : string.Empty;

            return cf;
        }

        /// <summary>
        /// Calls the service on a fresh channel, closed after the call; only a faulted channel is
        /// aborted (Mono's Abort also ends the factory's inner channel factory).
        /// </summary>
        public static TResult Call<TResult>(this ChannelFactory<ITelrovikAgentsService> channelFactory, Func<ITelrovikAgentsService, TResult> call)
        {
            var channel = channelFactory.CreateChannel();
            var communicationObject = channel as IChannel;
            try
            {
                var result = call(channel);
                communicationObject?.Close();
                return result;
            }
            catch
            {
                if (communicationObject?.State == CommunicationState.Faulted)
                    communicationObject.Abort();
                else
                    communicationObject?.Close();
                throw;
            }
        }
    }
}
