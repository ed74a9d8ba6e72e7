/*
 * Sends a string as HTTP content after turning its UTF-8 bytes into Base64 text.
 */
using System.Net.Http;
using System.Text;

namespace Telrovik.Archives.Helic
{
	class Base64StringContent : StringContent
	{
		public Base64StringContent(string content) : base(System.Convert.ToBase64String(Encoding.UTF8.GetBytes(content)))
		{

		}
	}
}
