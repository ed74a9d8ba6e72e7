/*
 * Runs an editor action for a DTO. A target with an http or https URL opens as a web view document
 * without a toolbar, and any other target is started as a process. Tokens of the form
 * <PropertyName> in the target and in the arguments are filled from the DTO's public non-indexer
 * properties, found by reflection. The target gets the raw values. Argument values are escaped for
 * the Windows command line, so each value stays one argument and any quotes in it survive.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Editor;
using Telrovik.Client.Presentation.WebView;

namespace Telrovik.Client.Presentation.Editor {
	internal static class EditorActionExecutor {

		public static async Task Execute(Dto dto, EditorActionDto editorActionDto, object icon) {
			// The check runs on the text before its tokens are replaced, so a target like "<Url>"
			// is not an absolute URI and is started as a process.
			if(IsHttpUri(editorActionDto.FilePathOrUrl)) {
				await OpenWebViewDocument(dto, editorActionDto, icon);
			} else {
				var startInfo = new ProcessStartInfo() {
					FileName = ReplacePlaceholders(dto, editorActionDto.FilePathOrUrl),
					Arguments = ReplaceArgumentPlaceholders(dto, editorActionDto.Arguments),
				};
				Process.Start(startInfo);
			}
		}

		private static async Task OpenWebViewDocument(Dto dto, EditorActionDto editorActionDto, object icon) {
			var uri = new Uri(ReplacePlaceholders(dto, editorActionDto.FilePathOrUrl));
			var document = WebDocument.New(icon, uri, editorActionDto.Name);
			document.IsToolbarVisible = false;
			await document.Open();
		}

		private static string ReplacePlaceholders(Dto dto, string inputString) {
			if(inputString == null) {
				return null;
			}

			var editableString = inputString;
			var type = dto.GetType();
			// Each public non-indexer property replaces its <Name> token with its value as text, so "<Id>"
			// with Id 42 becomes "42"; a null value removes the token.
			foreach(var property in type.GetProperties().Where(p => p.GetIndexParameters().Length == 0)) {
				editableString = editableString.Replace
				(
					$"<{property.Name}>",
					property.GetValue(dto)?.ToString()
				);
			}

			return editableString;
		}

		private static string ReplaceArgumentPlaceholders(Dto dto, string inputString) {
			if(inputString == null) {
				return null;
			}

			var properties = dto.GetType().GetProperties();
			// Unlike ReplacePlaceholders, only tokens that name a property are replaced; others
			// stay exactly as written.
			return Regex.Replace(inputString, @"<(\w+)>", match => {
				var property = properties.FirstOrDefault(p => p.Name == match.Groups[1].Value && p.GetIndexParameters().Length == 0);
				if(property == null) {
					return match.Value;
				}
				// An odd number of quotes before the token in the original input means the token
				// sits inside a quoted span, so the value gets no quotes of its own.
				var insideQuotes = inputString.Substring(0, match.Index).Count(c => c == '"') % 2 == 1;
				var end = match.Index + match.Length;
				var followedByQuote = end < inputString.Length && inputString[end] == '"';
				return EscapeArgument(property.GetValue(dto)?.ToString(), insideQuotes, followedByQuote);
			});
		}

		/// <summary>
		/// Example: outside quotes, the value a b\ becomes "a b\\", because trailing backslashes
		/// are doubled before the added closing quote.
		/// </summary>
		private static string EscapeArgument(string value, bool insideQuotes, bool followedByQuote) {
			if(string.IsNullOrEmpty(value)) {
				return string.Empty;
			}
			if(!insideQuotes && !value.Any(c => char.IsWhiteSpace(c) || c == '"')) {
				return value;
			}

			var builder = new StringBuilder();
			if(!insideQuotes) {
				builder.Append('"');
			}
			var backslashes = 0;
			foreach(var c in value) {
				if(c == '\\') {
					backslashes++;
					continue;
				}
				// Backslashes just before a quote are doubled and then one more is added to escape
				// the quote; before any other character they stay as they are.
				builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
				builder.Append(c);
				backslashes = 0;
			}
			// Trailing backslashes are doubled only when a quote follows them, whether it is the
			// added one or the one written after the token.
			builder.Append('\\', !insideQuotes || followedByQuote ? backslashes * 2 : backslashes);
			if(!insideQuotes) {
				builder.Append('"');
			}
			return builder.ToString();
		}

		public static bool IsHttpUri(string inputString) {
			// Relative paths fail TryCreate, and absolute URIs with other schemes such as file are
			// rejected by the scheme test.
			var isUriAndAbsolute = Uri.TryCreate(inputString, UriKind.Absolute, out Uri uriResult);
			var isHttpScheme = uriResult != null && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);

			return isUriAndAbsolute && isHttpScheme;
		}
	}
	
}
