/*
 * Reads and writes documents in a Helic archive through its REST interface, identifying elements
 * by configured field mappings. Requests run synchronously over one HttpClient and all share one
 * session id, which is obtained by logging in before the first request. Searches and updates send
 * FieldDto arrays built by GetFields, which swaps in configured constants. A search must match
 * exactly one element. Importing runs, deserializing, freezing and listing invoices are not
 * supported and throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Telrovik.Archives.Common;
using Telrovik.Archives.Store;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;
using static Telrovik.Archives.Helic.HelicArchiveConfiguration;

namespace Telrovik.Archives.Helic
{
	/// <summary>
	/// Client of the Helic REST interface for a configured user: finds the document of a booking or
	/// invoice by the mapped fields, hands it out through the document store and writes invoice data.
	/// </summary>
	class RestHelicArchive : HelicArchive
	{
		private readonly DocumentStore documentStore;
		private readonly HttpClient client;
		private string sessionId;

		public RestHelicArchive(HelicArchiveConfiguration configuration, DocumentStore documentStore) : base(configuration)
		{
			this.documentStore = documentStore;
			// The trailing slash makes relative paths such as "elements/search" resolve below the
			// configured base path instead of replacing its last segment.
			client = new HttpClient { BaseAddress = new Uri(configuration.BaseUrl.TrimEnd('/') + "/") };
		}

		public override ArchiveData GetData(Istbuchung buchung)
		{
			// Only the document number and year are offered. GetFields drops any of them that has
			// no field map.
			var element = Search(new Dictionary<Field, object>
			{
				[Field.Belegnummer] = buchung.Belegnummer,
				[Field.Wirtschaftsjahr] = buchung.Periode.Year
			});
			var id = element.Id;
			return new DocumentArchiveData { FileName = element.Element, Token = documentStore.AddDocument(() => GetDocument(id)) };
		}

		public override void SetData(Rechnung rechnung)
		{
			if (Configuration.IsReadOnly)
				return;

			var element = Search(new Dictionary<Field, object>
			{
				[Field.Belegnummer] = rechnung.Sequenznummer,
				[Field.Wirtschaftsjahr] = (rechnung.Buchungsdatum ?? rechnung.Rechnungsdatum)?.Year
			});
			// Builds a value for every mapped field. A mapped field that GetValue does not handle
			// makes the update throw before anything is sent.
			var values = FieldMaps.OfType<HelicFieldMap>().ToDictionary(m => m.Field, m => GetValue(rechnung, m.Field));
			Send(HttpMethod.Put, $"elements/{element.Id}", new JsonContent(GetFields(values)));
		}

		private static object GetValue(Rechnung rechnung, Field field)
		{
			switch (field)
			{
				case Field.Belegnummer: return rechnung.Sequenznummer;
				case Field.Belegdatum: return rechnung.Rechnungsdatum;
				case Field.Wirtschaftsjahr: return (rechnung.Buchungsdatum ?? rechnung.Rechnungsdatum)?.Year;
				case Field.RechnungId: return rechnung.Id;
				case Field.KreditorName: return rechnung.Name;
				case Field.KreditorNummer: return rechnung.IdentNr;
				case Field.Rechnungsnummer: return rechnung.Rechnungsnummer;
				case Field.Betrag: return rechnung.Betrag;
				case Field.Währung: return rechnung.Währung;
				case Field.IBAN: return rechnung.IBAN;
				case Field.BIC: return rechnung.BIC;
				case Field.Zahlungsfrist: return rechnung.Zahlungsfrist;
				case Field.Buchungstext: return rechnung.Buchungstext;
				case Field.Notiz: return rechnung.Notiz;
				default: throw new ArgumentException($"Das Feld {field} wird aktuell nicht unterstützt.");
			}
		}

		private IEnumerable<HelicFieldBase> FieldMaps => Configuration.FieldMaps ?? Enumerable.Empty<HelicFieldBase>();

		/// <summary>
		/// A field is sent under its mapped id, with the configured constant in place of the value if there is one.
		/// </summary>
		private FieldDto[] GetFields(IDictionary<Field, object> values)
		{
			// A constant overrides the invoice value. For example, a constant "EUR" for Währung is
			// sent even if the invoice says otherwise. A field with two constants makes
			// ToDictionary throw.
			var constants = FieldMaps.OfType<HelicFieldConstant>().ToDictionary(c => c.Field, c => (object)c.Value);
			return FieldMaps.OfType<HelicFieldMap>()
				.Where(m => constants.ContainsKey(m.Field) || values.ContainsKey(m.Field))
				.Select(m => new FieldDto(m.Id, constants.TryGetValue(m.Field, out var constant) ? constant : values[m.Field]))
				.ToArray();
		}

		private ElementDto.InnerElement Search(IDictionary<Field, object> criteria)
		{
			// A null element list counts as no hit and leads to ArchiveDocumentNotFoundException.
			var elements = (Send(HttpMethod.Post, "elements/search", new JsonContent(GetFields(criteria))).Elements ?? Enumerable.Empty<ElementDto.InnerElement>()).ToArray();
			if (elements.Length == 0)
				throw new ArchiveDocumentNotFoundException();
			if (elements.Length > 1)
				throw new AmbiguousCriteriaException();
			return elements[0];
		}

		private Stream GetDocument(string id)
		{
			using (var response = Send(new HttpRequestMessage(HttpMethod.Get, $"elements/{id}/file")))
			{
				var result = new MemoryStream();
				// Blocks on the asynchronous read and buffers the whole file, so the response can
				// be disposed before the caller reads the data.
				response.Content.ReadAsStreamAsync().Result.CopyTo(result);
				result.Seek(0, SeekOrigin.Begin);
				return result;
			}
		}

		private ElementDto Send(HttpMethod method, string path, HttpContent content)
		{
			using (var response = Send(new HttpRequestMessage(method, path) { Content = content }))
			{
				var result = response.GetObject<ElementDto>();
				// A successful HTTP status can still carry an error in Meta. Any status code there
				// other than 200 throws with the archive's message.
				if (result.Meta != null && result.Meta.StatusCode != 200)
					throw new GenericArchiveException(result.Meta.StatusMessage);
				return result;
			}
		}

		private HttpResponseMessage Send(HttpRequestMessage request)
		{
			// The session id is kept for the lifetime of the instance, and Login runs only while
			// it is still null.
			if (sessionId == null)
				Login();
			request.Headers.Add("sessionid", sessionId);
			var response = client.SendAsync(request).Result;
			// Any non-success HTTP status throws, so callers only ever see successful responses.
			if (!response.IsSuccessStatusCode)
				throw new GenericArchiveException($"Das Helic-Archiv hat die Anfrage mit dem Status {response.StatusCode} abgelehnt.");
			return response;
		}

		private void Login()
		{
			// A missing password is sent as an empty string.
			var login = new LoginRequestDto { Benutzername = Configuration.User, CleartextPassword = Configuration.Password ?? string.Empty };
			using (var response = client.PostAsync("login", new JsonContent(login)).Result)
			{
				if (!response.IsSuccessStatusCode)
					throw new ArchiveConfigurationException("Die Anmeldung am Helic-Archiv wurde verweigert.");
				// The session id returned by the login response is stored and sent in the
				// sessionid header of every later request.
				sessionId = response.GetObject<LoginResponseDto>().SessionID;
			}
		}

		public override void ImportRechnungslauf(Rechnung rechnung, string path)
		{
			throw new NotSupportedException();
		}

		public override ArchiveData Deserialize(object value)
		{
			throw new NotSupportedException();
		}

		public override void Freeze(ArchiveData data, string comment)
		{
			throw new NotSupportedException();
		}

		public override IEnumerable<ImportRechnung> GetRechnungen(DateTime since)
		{
			throw new NotSupportedException();
		}
	}
}
