/*
 * Login reply, with the session id read from the "sessionid" property.
 */
using Newtonsoft.Json;

namespace Telrovik.Archives.Helic
{
    class LoginResponseDto
    {
        [JsonProperty("sessionid")]
        public string SessionID { get; set; }
    }
}
