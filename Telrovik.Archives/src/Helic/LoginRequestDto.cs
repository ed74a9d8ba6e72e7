/*
 * Login request body. The password travels as Base64 text, and the client IP goes under the
 * explicit name clientip.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Telrovik.Archives.Helic
{
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    class LoginRequestDto
    {
        public string Benutzername { get; set; }

        public string Password { get; set; }

        [JsonIgnore]
        public string CleartextPassword {
            // Password holds the Base64 form; reading this property throws FormatException if
            // Password is not valid Base64.
            get => Encoding.UTF8.GetString(Convert.FromBase64String(Password));
            set => Password = Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// The explicit name overrides the camelCase strategy, which would otherwise produce
        /// "clientIP".
        /// </summary>
        [JsonProperty("clientip")]
		public string ClientIP { get; set; }
	}
}
