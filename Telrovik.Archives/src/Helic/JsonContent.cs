/*
 * Sends an object as UTF-8 JSON and reports its byte length in advance. The JSON is produced once,
 * in the constructor.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Telrovik.Archives.Helic
{
	class JsonContent : HttpContent
	{
		private readonly string json;

		public JsonContent(object data)
		{
			json = JsonConvert.SerializeObject(data);
			// The charset parameter is taken from Encoding.UTF8.HeaderName, so the header reads as
			// JSON with charset utf-8.
			Headers.ContentType = new MediaTypeHeaderValue("application/json") { CharSet = Encoding.UTF8.HeaderName };
		}

		protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
		{
			return stream.WriteAsync(Encoding.UTF8.GetBytes(json), 0, Encoding.UTF8.GetByteCount(json));
		}

		protected override bool TryComputeLength(out long length)
		{
			// The length is counted in UTF-8 bytes rather than characters, so non-ASCII text such
			// as "ü" counts as two; this lets a Content-Length header be sent.
			length = Encoding.UTF8.GetByteCount(json);
			return true;
		}
	}
}
