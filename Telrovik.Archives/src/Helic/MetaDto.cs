/*
 * Status code and message returned with a response.
 */
namespace Telrovik.Archives.Helic
{
	class MetaDto
	{
		public int StatusCode { get; set; }

		public string StatusMessage { get; set; }
	}
}
