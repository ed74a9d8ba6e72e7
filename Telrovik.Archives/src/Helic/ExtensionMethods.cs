/*
 * Helpers for reading JSON. One turns an HTTP response body into an object, and the other tests
 * whether a string fits a type.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Telrovik.Archives.Helic
{
	static class ExtensionMethods
	{
		/// <summary>
		/// Converts the content of a <paramref name="response"/> to an .NET object.
		/// </summary>
		public static T GetObject<T>(this HttpResponseMessage response)
		{
			// Only the media type is compared, so a charset parameter passes, but any other JSON
			// type such as application/problem+json is rejected; a missing Content-Type header
			// fails here before the check.
			if (response.Content.Headers.ContentType.MediaType != "application/json")
			{
				throw new ArgumentOutOfRangeException(nameof(response), "Die Antwort enthält kein JSON.");
			}

			// Result blocks the calling thread until the whole body has been read.
			return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
		}

		public static bool TryParseJson<T>(this string json, out T result)
		{
			bool success = true;
			// The handler records the first error and marks it handled, so parsing carries on and
			// never throws; MissingMemberHandling.Error also counts any JSON property without a
			// matching member as a failure.
			var settings = new JsonSerializerSettings
			{
				Error = (sender, args) => { success = false; args.ErrorContext.Handled = true; },
				MissingMemberHandling = MissingMemberHandling.Error
			};
			// On failure, result may still be partly filled or left at its default, so callers
			// should read it only when true is returned.
			result = JsonConvert.DeserializeObject<T>(json, settings);
			return success;
		}
	}
}
