/*
 * Talks to a d.3 archive over its REST interface, which returns HAL+JSON. The constructor
 * discovers the configured repository and keeps its link table, and every later request is built
 * from those links. Reading a booking or invoice document searches one configured category by
 * mapped fields and hands the export to the document store. Writing invoice data, importing an
 * invoice run and freezing a document all PUT or POST property arrays. GetRechnungen turns search
 * hits back into Rechnung objects through a mapper compiled from an expression tree. Authenticated
 * requests share one bearer session, which is renewed whenever it is missing or expired.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using Telrovik.Archives.Common;
using Telrovik.Archives.Store;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;
using Telrovik.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Telrovik.Archives.Common.Field;

namespace Telrovik.Archives.D3One {
  public class D3OneArchive : ArchiveClient<D3OneArchiveConfiguration> {
    private const String HalJsonContentType = "application/hal+json";
    /// <summary>
    /// Matches a brace-enclosed template part in a repository link so it can be stripped before the
    /// link is used.
    /// </summary>
    private static readonly Regex placeholderRegEx;
    private readonly DocumentStore documentStore;
    private readonly Lazy<String> defaultAppId;
    private readonly IDictionary<String, String> repoLinks;
    /// <summary>
    /// Current login session. It is renewed by AssertValidSession before each authenticated request
    /// if it is null or expired.
    /// </summary>
    private protected AuthSession authSession;
    /// <summary>
    /// The mappers are lazy because building them fetches the remote category definitions, which
    /// costs a request and fails if the category is not configured.
    /// </summary>
    private readonly Lazy<Func<Rechnung, JArray>> rechnungPropertyMap;
    private readonly Lazy<Func<IDictionary<String, String>, Rechnung>> rechnungMap;
    private readonly Lazy<Func<Rechnung, JArray>> rechnungslaufPropertyMap;

    static D3OneArchive() {
      D3OneArchive.placeholderRegEx = new Regex(@"{\S+}");

      // This is a process-wide setting. TLS 1.1 and 1.2 are added to the enabled protocols rather
      // than replacing them.
      ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
    }

    /// <summary>
    /// The constructor already talks to the archive. It reads the entry document anonymously, then
    /// loads the repository list with authentication and keeps the link table of the matching
    /// repository.
    /// </summary>
    public D3OneArchive(D3OneArchiveConfiguration configuration, DocumentStore documentStore) : base(configuration) {
      this.documentStore = documentStore;

      if (this.Configuration.Categories == null || this.Configuration.Categories.Count == 0)
        throw new ArchiveDocumentTypeNotHandledException("Es sind keine Dokumentkategorien konfiguriert.");

      var allRepos = (string) this.Get("/dms", true)["_links"]["allrepos"]["href"];
      // The configured repository is compared case-insensitively with serverId. More than one
      // match makes the Single call below throw.
      var repo = this.Get(allRepos)["repositories"].OfType<JObject>().Where(e => ((string) e["serverId"]).Equals(this.Configuration.Repository, StringComparison.CurrentCultureIgnoreCase)).ToArray();
      if (!repo.Any())
        throw new GenericArchiveException("Es wurde kein Repository mit der d.3 Repository-ID '" + this.Configuration.Repository + "' gefunden.");

      // Maps each link relation name to its href, for example "searchresult" or
      // "dmsobjectwithmapping". The rest of the class looks up URLs only through this dictionary,
      // so a missing relation raises KeyNotFoundException.
      this.repoLinks = repo.Single()["_links"].OfType<JProperty>().ToDictionary(e => e.Name, e => (string) e.Value["href"]);

      // The source id is fetched once, on first write, and reused as the sourceid of every
      // property update.
      this.defaultAppId = new Lazy<String>(() => this.Get(this.repoLinks["source"]).Value<String>("id"));

      this.rechnungPropertyMap = new Lazy<Func<Rechnung, JArray>>(() => this.GetPropertyMapper<RechnungCategory>());
      this.rechnungslaufPropertyMap = new Lazy<Func<Rechnung, JArray>>(() => this.GetPropertyMapper<RechnungslaufCategory>());
      this.rechnungMap = new Lazy<Func<IDictionary<String, String>, Rechnung>>(
        () => D3OneArchive.GetRechnungMapper(
          this.Configuration.Categories.OfType<RechnungCategory>().SingleOrDefault()
          ?? throw new ArchiveDocumentTypeNotHandledException("Es ist keine Kategorie für Rechnungsdokumente konfiguriert.")));
    }

    /// <summary>
    /// The booking's year, document number and date are all offered as criteria. Search uses only
    /// those the category maps, but the document number mapping is mandatory.
    /// </summary>
    public override ArchiveData GetData(Istbuchung buchung) {
      var category = GetBelegCategory(buchung.Belegnummer);
      if (!category.Fields.ContainsKey(Field.Belegnummer))
        throw new ArchiveConfigurationException($"Das Feld '{Belegnummer}' wurde nicht konfiguriert.");

      var parameters = new Dictionary<Field, Object> {
        [Belegdatum] = buchung.Belegdatum,
        [Belegnummer] = buchung.Belegnummer,
        [Wirtschaftsjahr] = buchung.Periode.Year
      };

      return this.SearchDocument(category, parameters);
    }

    /// <summary>
    /// Chooses the category by document-number prefix, and the longest matching prefix wins. For
    /// example, with prefixes "R" and "RE", number "RE123" gets "RE". If no prefix matches, the
    /// first category without a prefix is used, and if there is none an exception is thrown.
    /// </summary>
    private BelegCategory GetBelegCategory(String belegnummer) {
      var belegCategories = this.Configuration.Categories.OfType<BelegCategory>();
      if (!belegCategories.Any())
        throw new ArchiveDocumentTypeNotHandledException();

      return belegCategories.Where(c => !String.IsNullOrEmpty(c.Prefix)).OrderByDescending(c => c.Prefix.Length).FirstOrDefault(c => belegnummer.StartsWith(c.Prefix))
             ?? belegCategories.Where(c => String.IsNullOrEmpty(c.Prefix)).FirstOrDefault()
             ?? throw new ArchiveDocumentTypeNotHandledException();
    }

    private DocumentArchiveData SearchDocument(Category category, IDictionary<Field, Object> parameters) {
      var item = this.Search(category, parameters);
      var documentId = item.Value<String>("id");
      // The file name comes from the property_filename display property. It falls back to the
      // document id when that property is absent.
      var fileName = item["displayProperties"].FirstOrDefault(e => e.Value<String>("id") == "property_filename")?.Value<String>("value") ?? documentId;
      return this.GetDocument(fileName, documentId);
    }

    /// <summary>
    /// Builds a JSON-like property filter for the searchresult link and expects exactly one hit
    /// unless expectMultiple is set. In that case all items of the single page of up to 100 are
    /// returned unsorted by count.
    /// </summary>
    private JToken Search(Category category, IDictionary<Field, Object> parameters, String sortProperty = null, Boolean sortAscending = false, Boolean expectMultiple = false) {
      var builder = new StringBuilder();
      foreach (var parameter in parameters)
        if (category.Fields.TryGetValue(parameter.Key, out var fieldId) || parameter.Key == Eingangsdatum) {
          if (builder.Length != 0)
            builder.Append(',');

          // Each value is rendered by ParseValue and URL-escaped, giving for example
          // "field":["2023-05-01"]. Filter values below are appended unescaped.
          builder.AppendFormat("\"{0}\":[\"{1}\"]", fieldId ?? "property_creation_date", Uri.EscapeDataString(D3OneArchive.ParseValue(parameter.Value)));
        }

      // Category filters are fixed key/value constraints from the configuration and are added to
      // every search in this category.
      foreach (var filter in category.Filters)
        builder.AppendFormat(",\"{0}\":[\"{1}\"]", filter.Key, filter.Value);

      var searchResultLink = D3OneArchive.RemovePlaceholders(this.repoLinks["searchresult"]) + String.Format("?objectdefinitionids=[\"{0}\"]&properties={{{1}}}&pageSize=100", category.Id, builder);
      if (!String.IsNullOrEmpty(sortProperty))
        searchResultLink += "&propertysort=" + sortProperty + "&ascending=" + (sortAscending ? "true" : "false");

      var items = this.Get(searchResultLink)["items"];
      if (expectMultiple)
        return items;

      var count = items.Count();
      if (count == 0)
        throw new ArchiveDocumentNotFoundException();
      if (count > 1)
        throw new AmbiguousCriteriaException();

      return items.First;
    }

    /// <summary>
    /// Dates keep only the day part, null becomes "$", and any type other than DateTime, Int32 or
    /// String throws. A boxed nullable year arrives here as Int32 or null.
    /// </summary>
    private static String ParseValue(Object value) {
      switch (value) {
        case DateTime dateTime: return $"{dateTime:yyyy-MM-dd}";
        case Int32 val: return val.ToString();
        case String val: return val;
        case null: return "$";
        default: throw new InvalidCastException();
      }
    }

    /// <summary>
    /// The store receives a delegate that performs the export, not the stream itself, and returns a
    /// token for the caller.
    /// </summary>
    private DocumentArchiveData GetDocument(String fileName, String documentId) => new DocumentArchiveData {
      FileName = fileName,
      Token = this.documentStore.AddDocument(() => this.Export(documentId))
    };

    private Stream Export(String documentId) {
      // Loads the object through dmsobjectwithmapping with the id substituted and follows its
      // mainblobcontent link. A missing link is reported as a document not found.
      var link = (String) (this.Get(D3OneArchive.RemovePlaceholders(this.repoLinks["dmsobjectwithmapping"].Replace("{dmsobjectid}", documentId)))["_links"]["mainblobcontent"]
                           ?? throw new ArchiveDocumentNotFoundException("Für das Archivdokument wurden keine Daten gefunden."))["href"];

      return this.GetStream(link);
    }

    /// <summary>
    /// A read-only configuration makes this a no-op. Stored archive data wins over a search. If the
    /// search finds nothing the update is skipped with a trace message, while an ambiguous search
    /// still throws.
    /// </summary>
    public override void SetData(Rechnung rechnung) {
      if (this.Configuration.ReadOnly)
        return;

      var category = this.Configuration.Categories.OfType<RechnungCategory>().SingleOrDefault()
                     ?? throw new ArchiveDocumentTypeNotHandledException("Es wurde keine Kategorie für Rechnungen konfiguriert.");

      String docId;
      if (rechnung.ArchiveData != null)
        docId = D3OneArchive.DeserializeDocumentId(rechnung.ArchiveData);
      else if (!this.TryGetDocId(out docId, category, rechnung)) {
        Trace.WriteLine($"Archivdaten für Rechnung {rechnung.Id} wurde nicht geschrieben, da keine Archivdaten vorhanden sind und unter der Belegnummer '{rechnung.Sequenznummer}' keine Rechnung im Archiv gefunden wurde.");
        return;
      }

      this.SetData(docId, this.rechnungPropertyMap.Value(rechnung));
    }

    /// <summary>
    /// Sends a PUT with the new property values. The comment becomes the alteration text and
    /// defaults to a fixed automatic-update text.
    /// </summary>
    private void SetData(String docId, JArray properties, String comment = null) {
      if (String.IsNullOrEmpty(docId))
        throw new ArgumentException("\"docId\" kann nicht NULL oder leer sein.", nameof(docId));
      if (properties == null)
        throw new ArgumentNullException(nameof(properties));

      var jsonData = new JObject {
        ["alterationText"] = comment ?? "Automatische Aktualisierung durch telroVik",
        ["sourceid"] = this.defaultAppId.Value,
        ["sourceProperties"] = new JObject()
      };
      jsonData["sourceProperties"]["properties"] = properties;
      this.Post(D3OneArchive.RemovePlaceholders(this.repoLinks["dmsobjectwithmapping"].Replace("{dmsobjectid}", docId)), "PUT", jsonData);
    }

    /// <summary>
    /// The fiscal year is taken from the booking date, or from the invoice date when there is none.
    /// It is null when both are missing, which ParseValue sends as "$".
    /// </summary>
    private static IDictionary<Field, Object> GetSearchCriteria(Rechnung rechnung) => new Dictionary<Field, Object> {
      [Belegdatum] = rechnung.Rechnungsdatum,
      [Belegnummer] = rechnung.Sequenznummer,
      [Wirtschaftsjahr] = (rechnung.Buchungsdatum ?? rechnung.Rechnungsdatum)?.Year
    };

    /// <summary>
    /// Import happens in two steps. The file is first sent to the chunked upload link, which must
    /// answer 201 Created, and the Location header of that answer then names the content in the
    /// POST that creates the archive object.
    /// </summary>
    public override void ImportRechnungslauf(Rechnung rechnung, String path) {
      if (this.Configuration.ReadOnly)
        return;

      var category = this.Configuration.Categories.OfType<RechnungslaufCategory>().SingleOrDefault()
                     ?? throw new ArchiveDocumentTypeNotHandledException("Es wurde keine Kategorie für den Rechnungslauf konfiguriert.");

      String uploadLocation;
      using (var fileStream = File.OpenRead(path)) {
        // A response that is not an HttpWebResponse skips the status check and only has its
        // Location header read.
        using (var response = this.Post(this.repoLinks["chunkedupload"], fileStream))
          if (response is HttpWebResponse httpResponse && httpResponse.StatusCode != HttpStatusCode.Created)
            throw new GenericArchiveException($"Der Rechnungslauf konnte nicht in das Archiv geladen werden. Der zurückgegebene Statuscode ist {httpResponse.StatusCode}.");
          else
            uploadLocation = response.Headers[HttpResponseHeader.Location];
      }

      var data = new JObject {
        ["filename"] = Path.GetFileName(path),
        ["sourceId"] = this.defaultAppId.Value,
        ["sourceCategory"] = category.Id,
        ["contentLocationUri"] = uploadLocation,
        ["sourceProperties"] = new JObject {
          ["properties"] = this.rechnungslaufPropertyMap.Value(rechnung)
        }
      };
      this.Post(D3OneArchive.RemovePlaceholders(this.repoLinks["dmsobjectwithmapping"]), "POST", data);
    }

    /// <summary>
    /// The document id is turned into an export token, and the file name is always the id plus
    /// ".pdf".
    /// </summary>
    public override ArchiveData Deserialize(Object value) {
      var docId = D3OneArchive.DeserializeDocumentId(value);
      return this.GetDocument(docId + ".pdf", docId);
    }

    /// <summary>
    /// Accepts a plain id or a one-element string array. Arrays of any other length and all other
    /// types throw NotSupportedException.
    /// </summary>
    internal static String DeserializeDocumentId(Object value) =>
      value switch {
        String strObj => strObj,
        String[] strArr when strArr.Length == 1 => strArr[0],
        _ => throw new NotSupportedException("Die eingegebenen serialisierten Archivdaten werden nicht von diesem Archiv unterstützt."),
      };

    /// <summary>
    /// Marks the document as released by setting property_state to "Release". The comment is
    /// mandatory because it becomes the alteration text. Only D3OneArchiveData carries the document
    /// id, so any other data type throws.
    /// </summary>
    public override void Freeze(ArchiveData data, String comment) {
      if (this.Configuration.ReadOnly)
        return;

      if (String.IsNullOrWhiteSpace(comment))
        throw new ArgumentNullException(nameof(comment), "\"comment\" darf nicht NULL oder ein Leerraumzeichen sein.");

      var docId = (data as D3OneArchiveData)?.DocumentId ?? throw new ArgumentOutOfRangeException(nameof(data));
      var properties = new JArray {
        new JObject {
          ["key"] = "property_state",
          ["values"] = new JArray {
            "Release"
          }
        }
      };

      this.SetData(docId, properties, comment);
    }

    public override IEnumerable<ImportRechnung> GetRechnungen(DateTime since) {
      var category = this.Configuration.Categories.OfType<RechnungCategory>().SingleOrDefault()
                     ?? throw new ArchiveDocumentTypeNotHandledException("Es ist keine Kategorie für Rechnungsdokumente konfiguriert.");

      var searchParameters = new Dictionary<Field, Object> {
        [Eingangsdatum] = since.AddSeconds(1).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'sszzz") + "|-"
      };

      // Results are sorted by creation date ascending, and expectMultiple skips the exactly-one
      // check, so an empty result yields nothing.
      var items = this.Search(category, searchParameters, "property_creation_date", true, true);
      foreach (var item in items) {
        // Display properties are keyed by property id, which the compiled mapper indexes into. A
        // duplicate id would make ToDictionary throw.
        var props = ((JArray) item["displayProperties"]).ToObject<DisplayProperty[]>().ToDictionary(e => e.Id, e => e.Value);
        yield return new ImportRechnung {
          Rechnung = this.rechnungMap.Value(props),
          HasPaymentData = category.Fields.ContainsKey(ExterneZahlung)
        };
      }
    }

    /// <summary>
    /// Compiles a function that builds a Rechnung from a property-id-to-string dictionary by
    /// binding each configured field to its Rechnung property. Every mapped property id must be
    /// present in the dictionary, because the indexer is used directly.
    /// </summary>
    private static Func<IDictionary<String, String>, Rechnung> GetRechnungMapper(RechnungCategory category) {
      var startsWith = typeof(String).GetMethod("StartsWith", new[] { typeof(String), typeof(StringComparison) });

      var propertiesParameter = Expression.Parameter(typeof(IDictionary<String, String>));
      var invariantCulture = typeof(System.Globalization.CultureInfo).GetMember("InvariantCulture", BindingFlags.Public | BindingFlags.Static)[0];

      var bindings = new List<MemberAssignment>();
      foreach (var field in category.Fields)
        switch (field.Key) {
          // These two fields only decide the sign of Betrag below and are not bound to a property.
          case IsGutschrift:
          case Discriminator:
            break;
          default: {
              var valueExpression = Expression.Property(propertiesParameter, "Item", Expression.Constant(field.Value));
              Expression expression = valueExpression;

              // Every configured field that is not skipped above must have a path in
              // GetRechnungPropertyPath, because a null name makes GetProperty throw.
              var property = typeof(Rechnung).GetProperty(GetRechnungPropertyPath(field.Key));
              var propertyType = property.PropertyType;

              // IsNetto becomes true only for a non-empty value starting with "N", ignoring case,
              // so null and empty both give false.
              if (field.Key == Betragsart) {
                var valueNotEmpty = Expression.Not(Expression.Call(typeof(String).GetMethod("IsNullOrEmpty", new[] { typeof(String) }), valueExpression));
                var isCredit = Expression.Call(valueExpression, startsWith, Expression.Constant("N"), Expression.Constant(StringComparison.InvariantCultureIgnoreCase));

                expression = Expression.AndAlso(valueNotEmpty, isCredit);
              }
              else if (propertyType == typeof(Boolean))
                expression = Expression.Call(expression, startsWith, Expression.Constant("J"), Expression.Constant(StringComparison.InvariantCultureIgnoreCase));

              propertyType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
              // String values are parsed with the invariant culture when the target type is not
              // String. Byte targets are parsed as Int32 and narrowed, and any other type throws.
              if (propertyType != expression.Type) {
                MethodInfo parseMethod;
                if (propertyType == typeof(Decimal))
                  parseMethod = Expression.Lambda<Action>(Expression.Call(null, typeof(Decimal).GetMethod("Parse", new[] { typeof(String), typeof(IFormatProvider) }), Expression.Constant(""), Expression.Property(null, typeof(System.Globalization.CultureInfo).GetMethod("get_InvariantCulture", new Type[] { })))).GetMethod();
                else if (propertyType == typeof(Int32) || propertyType == typeof(Byte))
                  parseMethod = Expression.Lambda<Action>(Expression.Call(null, typeof(Int32).GetMethod("Parse", new[] { typeof(String), typeof(IFormatProvider) }), Expression.Constant(""), Expression.Property(null, typeof(System.Globalization.CultureInfo).GetMethod("get_InvariantCulture", new Type[] { })))).GetMethod();
                else if (propertyType == typeof(DateTime))
                  parseMethod = Expression.Lambda<Action>(Expression.Call(null, typeof(DateTime).GetMethod("Parse", new[] { typeof(String), typeof(IFormatProvider) }), Expression.Constant(""), Expression.Property(null, typeof(System.Globalization.CultureInfo).GetMethod("get_InvariantCulture", new Type[] { })))).GetMethod();
                else
                  throw new ArgumentOutOfRangeException();

                expression = Expression.Call(parseMethod, expression, Expression.MakeMemberAccess(null, invariantCulture));

                // A credit flips the sign of the amount. With an IsGutschrift field, a value
                // starting with "J" negates it. Otherwise the Discriminator field is checked for
                // "G". For example, "12.50" with "Ja" gives -12.50.
                if (field.Key == Betrag) {
                  if (category.Fields.ContainsKey(IsGutschrift) || category.Fields.ContainsKey(Discriminator)) {
                    var discriminatorExpression = Expression.Property(propertiesParameter, "Item", Expression.Constant(category.Fields.ContainsKey(IsGutschrift) ? category.Fields[IsGutschrift] : category.Fields[Discriminator]));
                    var typeExpression = Expression.Constant(category.Fields.ContainsKey(IsGutschrift) ? "J" : "G");
                    var isPayout = Expression.Call(discriminatorExpression, startsWith, typeExpression, Expression.Constant(StringComparison.InvariantCultureIgnoreCase));
                    var negateExpression = Expression.Multiply(expression, Expression.Constant(Decimal.MinusOne));
                    expression = Expression.Condition(isPayout, negateExpression, expression);
                  }
                }

                if (propertyType == typeof(Byte))
                  expression = Expression.Convert(expression, typeof(Byte));

                // For a nullable property, a null source value yields null instead of being
                // parsed.
                if (Nullable.GetUnderlyingType(property.PropertyType) == expression.Type)
                  expression = Expression.Condition(Expression.NotEqual(valueExpression, Expression.Constant(null, typeof(String))), Expression.Convert(expression, property.PropertyType), Expression.Constant(null, property.PropertyType));
              }

              bindings.Add(Expression.Bind(property, expression));
              break;
            }
        }

      // If no incoming-date field is mapped, CreatedAt is parsed from the built-in creation date
      // property, which the archive always reports.
      if (!category.Fields.ContainsKey(Eingangsdatum)) {
        var parseMethod = Expression.Lambda<Action>(Expression.Call(null, typeof(DateTime).GetMethod("Parse", new[] { typeof(String), typeof(IFormatProvider) }), Expression.Constant(""), Expression.Property(null, typeof(System.Globalization.CultureInfo).GetMethod("get_InvariantCulture", new Type[] { })))).GetMethod();
        var valueExpression = Expression.Property(propertiesParameter, "Item", Expression.Constant("property_creation_date"));
        var expression = Expression.Call(parseMethod, valueExpression, Expression.MakeMemberAccess(null, invariantCulture));
        bindings.Add(Expression.Bind(typeof(Rechnung).GetProperty("CreatedAt"), expression));
      }

      var documentIdExpression = Expression.Property(propertiesParameter, "Item", Expression.Constant("property_document_id"));
      // ArchiveData receives the raw document id string, which DeserializeDocumentId later accepts
      // back.
      bindings.Add(Expression.Bind(typeof(Rechnung).GetProperty("ArchiveData"), documentIdExpression));

      return Expression.Lambda<Func<IDictionary<String, String>, Rechnung>>(
        Expression.MemberInit(
          Expression.New(typeof(Rechnung)),
          bindings
        ),
        propertiesParameter
      ).Compile();
    }

    /// <summary>
    /// Gives the Rechnung property each field binds to. Unlisted fields yield null.
    /// </summary>
    private static String GetRechnungPropertyPath(Field field) =>
      field switch {
        Belegnummer => nameof(Rechnung.Sequenznummer),
        Belegdatum => nameof(Rechnung.Rechnungsdatum),
        KreditorName => nameof(Rechnung.Name),
        KreditorNummer => nameof(Rechnung.IdentNr),
        Rechnungsnummer => nameof(Rechnung.Rechnungsnummer),
        Betrag => nameof(Rechnung.Betrag),
        Betragsart => nameof(Rechnung.IsNetto),
        Währung => nameof(Rechnung.Währung),
        IBAN => nameof(Rechnung.IBAN),
        BIC => nameof(Rechnung.BIC),
        Zahlungsfrist => nameof(Rechnung.Zahlungsfrist),
        Buchungstext => nameof(Rechnung.Buchungstext),
        Notiz => nameof(Rechnung.Notiz),
        Eingangsdatum => nameof(Rechnung.CreatedAt),
        IsGutschrift => "E028453E",
        Discriminator => "81A3B9E3",
        ExterneZahlung => nameof(Rechnung.ExternerZahlungsdienstleister),
        _ => null
      };

    /// <summary>
    /// Every access issues a new request for all object definitions, and nothing is cached.
    /// </summary>
    public IEnumerable<D3OneCategory> RemoteCategories => this.Get(this.repoLinks["allobjdefs"])["objectDefinitions"].ToObject<D3OneCategory[]>();

    /// <summary>
    /// Looks up the remote definition with the same id as the configured category and throws if the
    /// archive does not know that category.
    /// </summary>
    private IEnumerable<D3Field> GetFields(Category category) => this.RemoteCategories.FirstOrDefault(e => e.Id == category.Id)?.PropertyFields
                                                                 ?? throw new ArchiveDocumentTypeNotHandledException("Die Kategorie " + category.Id + " ist dem Archiv unbekannt.");

    private Func<Rechnung, JArray> GetPropertyMapper<T>() where T : Category {
      var category = this.Configuration.Categories.OfType<T>().SingleOrDefault() ?? throw new ArchiveDocumentTypeNotHandledException("Es ist keine Kategorie vom Typ " + typeof(T).Name + " konfiguriert.");
      var fields = this.GetFields(category);
      return Mapper.GetPropertyMapper(category, fields).Compile();
    }

    /// <summary>
    /// A 404 becomes ArchiveDocumentNotFoundException. Other web errors carrying a response body
    /// become GenericArchiveException with that body. Anything else is wrapped as a connection
    /// failure, including the UnauthorizedAccessException from GetResponse.
    /// </summary>
    private JObject Get(String path, Boolean anonymous = false) {
      var request = this.CreateRequest(path, anonymous, D3OneArchive.HalJsonContentType);
      try {
        return this.GetJsonResponse(request);
      }
      catch (WebException wex) when (wex.Response is HttpWebResponse httpResponse && httpResponse.StatusCode == HttpStatusCode.NotFound) {
        throw new ArchiveDocumentNotFoundException();
      }
      catch (WebException wex) {
        this.TryThrowWebException(wex);
        throw;
      }
      catch (Exception ex) {
        throw new GenericArchiveException("Es konnte keine Verbindung mit dem D3-Archiv hergestellt werden: " + ex.Message, ex);
      }
    }

    /// <summary>
    /// The whole response is copied into a rewound MemoryStream, so the web response can be
    /// disposed before the caller reads the data.
    /// </summary>
    private Stream GetStream(String path) {
      var request = this.CreateRequest(path);
      try {
        using (var response = this.GetResponse(request))
        using (var responseStream = response.GetResponseStream()) {
          var result = new MemoryStream();
          responseStream.CopyTo(result);
          result.Seek(0, SeekOrigin.Begin);
          return result;
        }
      }
      catch (WebException wex) {
        this.TryThrowWebException(wex);
        throw;
      }
      catch (Exception ex) {
        throw new GenericArchiveException("Es konnte keine Verbindung mit dem D3-Archiv hergestellt werden: " + ex.Message, ex);
      }
    }

    /// <summary>
    /// The method name is a parameter so the same JSON sender serves both PUT and POST. The body is
    /// written before the try, so failures while writing it are not wrapped.
    /// </summary>
    private JObject Post(String path, String method, JObject data) {
      var request = this.CreateRequest(path, false, D3OneArchive.HalJsonContentType);
      request.Method = method;
      request.ContentType = D3OneArchive.HalJsonContentType;
      var str = data.ToString();
      using (Stream requestStream = request.GetRequestStream())
      using (var streamWriter = new StreamWriter(requestStream))
        streamWriter.Write(str);

      try {
        return this.GetJsonResponse(request);
      }
      catch (WebException wex) {
        this.TryThrowWebException(wex);
        throw;
      }
      catch (Exception ex) {
        throw new GenericArchiveException(ex.Message, ex);
      }
    }

    /// <summary>
    /// The returned response is not disposed here, and the caller owns it. ContentLength is taken
    /// from the stream, so the stream must support Length.
    /// </summary>
    private WebResponse Post(String path, Stream data) {
      var request = this.CreateRequest(path);
      request.Method = "POST";
      request.ContentType = "application/octet-stream";
      request.ContentLength = data.Length;
      using (var requestStream = request.GetRequestStream())
        data.CopyTo(requestStream);

      try {
        return this.GetResponse(request);
      }
      catch (WebException wex) {
        this.TryThrowWebException(wex);
        throw;
      }
      catch (Exception ex) {
        throw new GenericArchiveException(ex.Message, ex);
      }
    }

    /// <summary>
    /// Authenticated requests first make sure a session exists, which may trigger a login request,
    /// and then carry the session id as a bearer token.
    /// </summary>
    private WebRequest CreateRequest(String path, Boolean anonymous = false, String accept = null) {
      if (!anonymous)
        this.AssertValidSession();

      var request = this.CreateNewRequest(path, accept);
      if (!anonymous)
        request.Headers[HttpRequestHeader.Authorization] = "Bearer " + this.authSession.AuthSessionId;

      return request;
    }

    /// <summary>
    /// Login uses the configured API key as the bearer token. A 401 surfaces from GetResponse as
    /// UnauthorizedAccessException and is reported as a configuration error. That happens before
    /// the callers' try blocks, so it is not wrapped again.
    /// </summary>
    private void AssertValidSession() {
      if (this.authSession?.IsExpired == false)
        return;

      var request = this.CreateNewRequest("/identityprovider/login", "application/json");
      request.Headers[HttpRequestHeader.Authorization] = "Bearer " + this.Configuration.ApiKey;
      try {
        using (var response = this.GetResponse(request))
        using (var responseStream = response.GetResponseStream())
        using (var reader = new StreamReader(responseStream))
          this.authSession = JsonConvert.DeserializeObject<AuthSession>(reader.ReadToEnd());
      }
      catch (UnauthorizedAccessException) {
        throw new ArchiveConfigurationException("Die Anmeldung am Archiv wurde verweigert. Vermutlich sind die konfigurierten Zugangsdaten fehlerhaft.");
      }
    }

    /// <summary>
    /// Automatic redirects are turned off so that GetResponse follows them itself. When
    /// SslSkipCertCheck is set, every server certificate is accepted.
    /// </summary>
    protected virtual WebRequest CreateNewRequest(String path, String accept) {
      var request = (HttpWebRequest) WebRequest.Create(this.GetUri(path));
      request.AllowAutoRedirect = false;
      if (!String.IsNullOrEmpty(accept))
        request.Accept = accept;
      if (this.Configuration.SslSkipCertCheck)
        request.ServerCertificateValidationCallback = (_, __, ___, ____) => true;

      return request;
    }

    private WebResponse GetResponse(WebRequest request) {
      try {
        var response = request.GetResponse();
        // System.Net.HttpWebRequest doesn't handle redirects (302 and 307) for POST and PUT.
        // Let's do this manually.
        if (response is HttpWebResponse re && re.StatusCode == HttpStatusCode.Found)
          if (response.Headers[HttpResponseHeader.Location] is String location && Uri.TryCreate(this.GetUri("/"), location, out var locationUri) && locationUri.DnsSafeHost == request.RequestUri.DnsSafeHost) {
            response.Dispose();
            request = this.CreateRequest(locationUri.PathAndQuery);
            response = request.GetResponse();
          }

        return response;
      }
      catch (WebException wex) when (wex.Response is HttpWebResponse httpResponse && httpResponse.StatusCode == HttpStatusCode.Unauthorized) {
        throw new UnauthorizedAccessException("Der Zugriff auf das Archiv wurde verweigert.");
      }
    }

    private JObject GetJsonResponse(WebRequest request) {
      using (var response = this.GetResponse(request))
      using (var responseStream = response.GetResponseStream())
      using (var streamReader = new StreamReader(responseStream))
        return (JObject) JsonConvert.DeserializeObject(streamReader.ReadToEnd());
    }

    /// <summary>
    /// Throws only when the error response has a body. Otherwise it returns and the caller rethrows
    /// the original WebException.
    /// </summary>
    private void TryThrowWebException(WebException wex) {
      String strResult = null;
      if (wex.Response != null) {
        using (var reader = new StreamReader(wex.Response.GetResponseStream()))
          strResult = reader.ReadToEnd();
      }

      if (!String.IsNullOrEmpty(strResult))
        throw new GenericArchiveException(strResult, wex);
    }

    protected Uri GetUri(String path) => new Uri($"https://{this.Configuration.Host}/{path.TrimStart('/')}");

    private static String RemovePlaceholders(String input) => D3OneArchive.placeholderRegEx.Replace(input, String.Empty);

    /// <summary>
    /// Only "not found" is reported as false. An ambiguous search still throws to the caller.
    /// </summary>
    private Boolean TryGetDocId(out String documentId, RechnungCategory category, Rechnung rechnung) {
      try {
        var result = this.Search(category, D3OneArchive.GetSearchCriteria(rechnung));
        documentId = result.Value<String>("id");
        return true;
      }
      catch (ArchiveDocumentNotFoundException) {
        documentId = null;
        return false;
      }
    }
  }
}
