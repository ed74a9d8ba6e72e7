/*
 * Connects the accounting client to the EVA-Diamant SOAP web services through one WCF channel
 * factory per service version, and answers creditor, bank-account and booking-deletion requests.
 * Each call opens a fresh channel through ExecuteRequest, which closes or aborts it and turns
 * server faults into EvaDiamantException. Every call sends authorisation data built from the
 * configuration. Most calls also send the ID of a cached session, which CurrentSession renews
 * shortly before it expires. Lookups by ident go through GetStammInfo on the 2011a service, and
 * free searches go through suchePersonen on the 2008b service. Rejecting an invoice deletes its
 * booking using a technical key read from a local store.
 */
using Telrovik.DataModels.Rechnung;
using Telrovik.Finance.Common;
using Telrovik.Finance.EvaDiamant.PelriroStammService2012b;
using Telrovik.Finance.EvaDiamant.PelriroStammService2015b;
using Telrovik.Finance.EvaDiamant.PelriroStammService2021a;
using Telrovik.Finance.EvaDiamant.SessionService2008b;
using Telrovik.Finance.EvaDiamant.StammInfoService2008b;
using Telrovik.Finance.EvaDiamant.StammInfoService2011a;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AbstraktePersonEntitaetTyp = Telrovik.Finance.EvaDiamant.StammInfoService2011a.AbstraktePersonEntitaetTyp;
using AnschriftEntitaetTyp = Telrovik.Finance.EvaDiamant.StammInfoService2008b.AnschriftEntitaetTyp;
using AnschriftTyp = Telrovik.Finance.EvaDiamant.StammInfoService2011a.AnschriftTyp;
using AutorisationsNachweisTyp = Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp;
using createSessionRequest1 = Telrovik.Finance.EvaDiamant.SessionService2008b.createSessionRequest1;
using createSessionResponse1 = Telrovik.Finance.EvaDiamant.SessionService2008b.createSessionResponse1;
using CreateSessionRequest = Telrovik.Finance.EvaDiamant.SessionService2008b.CreateSessionRequest;
using ErgebnisSteuerung = Telrovik.Finance.EvaDiamant.StammInfoService2008b.ErgebnisSteuerung;
using getStammInfoRequest1 = Telrovik.Finance.EvaDiamant.StammInfoService2011a.getStammInfoRequest1;
using getStammInfoResponse = Telrovik.Finance.EvaDiamant.StammInfoService2011a.getStammInfoResponse;
using IHasAnschrift = Telrovik.Finance.EvaDiamant.StammInfoService2011a.IHasAnschrift;
using JuristischePersonTyp = Telrovik.Finance.EvaDiamant.StammInfoService2008b.JuristischePersonTyp;
using SessionServiceInterface = Telrovik.Finance.EvaDiamant.SessionService2008b.SessionServiceInterface;
using SucheFreitextTyp = Telrovik.Finance.EvaDiamant.StammInfoService2008b.SucheFreitextTyp;
using suchePersonenRequest1 = Telrovik.Finance.EvaDiamant.StammInfoService2008b.suchePersonenRequest1;
using suchePersonenResponse1 = Telrovik.Finance.EvaDiamant.StammInfoService2008b.suchePersonenResponse1;
using SuchErgebnisTyp = Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchErgebnisTyp;
using SuchePersonenRequest = Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenRequest;
using SuchePersonenResponse = Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchePersonenResponse;
using SuchmusterTyp = Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchmusterTyp;
using SuchmusterTypSchablone = Telrovik.Finance.EvaDiamant.StammInfoService2008b.SuchmusterTypSchablone;
using ZustellanschriftEntitaetTyp = Telrovik.Finance.EvaDiamant.StammInfoService2008b.ZustellanschriftEntitaetTyp;

namespace Telrovik.Finance.EvaDiamant
{
    /// <summary>
    /// Registers the client under its display name and pins the accounting limits for text fields;
    /// all remote work is delegated to the generated service proxies.
    /// </summary>
    [DisplayName("EVA-Diamant")]
    public class EvaDiamantClient : FiBuClient<EvaDiamantConfiguration>
    {
        /// <summary>
        /// Maps a Rechnung.Id to the technical key of its booking and is backed by the file at
        /// BelegInfoPath. The static path is initialised before any instance exists, so this field
        /// can use it even though it is declared further down.
        /// </summary>
        private readonly RechnungBelegInfoStore infoStore = new RechnungBelegInfoStore(BelegInfoPath);
        private static readonly Regex kostenartErrorRegex = new Regex(@"Die Kostenart ([\d\w]+) existiert nicht in der Datenbank\.");

        /// <summary>
        /// Lives in the application data directory, so every instance of this client reads and
        /// writes the same file.
        /// </summary>
        internal static readonly string BelegInfoPath = Path.Combine(PathUtils.AppDataDirectory, "EvaDiamantBelegInfos.dat");

        /// <summary>
        /// Builds the production factories, one per service version. Only the 2021a account service
        /// lives under eva_webservices3; the others use eva_webservices2.
        /// </summary>
        public EvaDiamantClient(EvaDiamantConfiguration configuration) : this(configuration,
            GetChannelFactory<SessionServiceInterface>("https://accounting-ws.example:8002/eva_webservices2/services/SessionService2008b"),
            GetChannelFactory<StammInfoService2008b.StammInfoServiceInterface>("https://accounting-ws.example:8002/eva_webservices2/services/StammInfoService2008b"),
            GetChannelFactory<StammInfoService2011a.StammInfoServiceInterface>("https://accounting-ws.example:8002/eva_webservices2/services/StammInfoService2011a"),
            GetChannelFactory<PelriroStammService2012b.RebServiceInterface>("https://accounting-ws.example:8002/eva_webservices2/services/PelriroStammService2012b"),
            GetChannelFactory<PelriroStammService2015b.FiBuServiceInterface>("https://accounting-ws.example:8002/eva_webservices2/services/PelriroStammService2015b"),
            GetChannelFactory<PelriroStammService2021a.KontoServiceInterface>("https://accounting-ws.example:8002/eva_webservices3/services/PelriroStammService2021a"))
        { }
        private const string BaseURL2 = "https://accounting-ws.example:8002/eva_webservices2/services/";
        private const string BaseURL3 = "https://accounting-ws.example:8002/eva_webservices3/services/";

        /// <summary>
        /// Takes ready-made factories so that other endpoints can be supplied. They are stored
        /// unchanged and used once per request, never opened here.
        /// </summary>
        internal EvaDiamantClient(EvaDiamantConfiguration configuration,
            System.ServiceModel.ChannelFactory<SessionServiceInterface> sessionServiceFactory,
            System.ServiceModel.ChannelFactory<StammInfoService2008b.StammInfoServiceInterface> stammInfoService8Factory,
            System.ServiceModel.ChannelFactory<StammInfoService2011a.StammInfoServiceInterface> stammInfoService11Factory,
            System.ServiceModel.ChannelFactory<PelriroStammService2012b.RebServiceInterface> pelriroService12Factory,
            System.ServiceModel.ChannelFactory<PelriroStammService2015b.FiBuServiceInterface> pelriroService15Factory,
            System.ServiceModel.ChannelFactory<PelriroStammService2021a.KontoServiceInterface> kontoServiceFactory) : base(configuration)
        {
            this.sessionServiceFactory = sessionServiceFactory;
            this.stammInfoService8Factory = stammInfoService8Factory;
            this.stammInfoService11Factory = stammInfoService11Factory;
            this.pelriroService12Factory = pelriroService12Factory;
            this.pelriroService15Factory = pelriroService15Factory;
            this.kontoServiceFactory = kontoServiceFactory;
        }

        private readonly System.ServiceModel.ChannelFactory<SessionServiceInterface> sessionServiceFactory;
        private readonly System.ServiceModel.ChannelFactory<StammInfoService2008b.StammInfoServiceInterface> stammInfoService8Factory;
        private readonly System.ServiceModel.ChannelFactory<StammInfoService2011a.StammInfoServiceInterface> stammInfoService11Factory;
        private readonly System.ServiceModel.ChannelFactory<PelriroStammService2012b.RebServiceInterface> pelriroService12Factory;
        private readonly System.ServiceModel.ChannelFactory<PelriroStammService2015b.FiBuServiceInterface> pelriroService15Factory;
        private readonly System.ServiceModel.ChannelFactory<PelriroStammService2021a.KontoServiceInterface> kontoServiceFactory;

        /// <summary>
        /// Booking texts longer than 30 characters are not accepted by this client's limits.
        /// </summary>
        public override int? BuchungstextMaxLength => 30;

        /// <summary>
        /// Invoice numbers are limited to 15 characters.
        /// </summary>
        public override int? RechnungsnummerMaxLength => 15;

        /// <summary>
        /// Uses BasicHttpBinding with transport security, so the addresses must be HTTPS. The
        /// message size and string quotas are raised to int.MaxValue so that large search or
        /// master-data responses are not rejected by the default WCF limits.
        /// </summary>
        private static System.ServiceModel.ChannelFactory<T> GetChannelFactory<T>(string uri)
        {
            var binding = new System.ServiceModel.BasicHttpBinding(System.ServiceModel.BasicHttpSecurityMode.Transport)
            {
                MaxReceivedMessageSize = int.MaxValue,
                ReaderQuotas =
                {
                    MaxStringContentLength = int.MaxValue
                }
            };

            // The appSettings key EvaDiamantUrl, where given, replaces the base address of the fixed URLs.
            if (System.Configuration.ConfigurationManager.AppSettings["EvaDiamantUrl"] is string baseUrl)
                uri = baseUrl.TrimEnd('/') + new Uri(uri).AbsolutePath;
            var endpoint = new System.ServiceModel.EndpointAddress(uri);
            return new System.ServiceModel.ChannelFactory<T>(binding, endpoint);
        }

        /// <summary>
        /// Creates a new channel for each call and runs requestFunc on it. The cast to IChannel
        /// works because WCF channel proxies implement it, and it is needed to call Abort, Close
        /// and State.
        /// </summary>
        private static TResult ExecuteRequest<TService, TResult>(System.ServiceModel.ChannelFactory<TService> channelFactory, Func<TService, TResult> requestFunc)
        {
            var channel = channelFactory.CreateChannel();
            var channelTyped = (System.ServiceModel.Channels.IChannel)channel;

            try
            {
                // Any value the callback returns is passed straight through; nothing is cached
                // here.
                return requestFunc(channel);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // A faulted channel cannot be closed cleanly, so it is aborted first.
                // FaultException derives from CommunicationException, so this catch must stay
                // before the next one or it would never run.
                channelTyped.Abort();

                // When the fault text carries the server's structured error, the message and
                // number are lifted into an EvaDiamantException. Otherwise the original fault is
                // rethrown with its stack.
                if (TryGetErrorFromException(ex.Message, out var errorString, out int? errorNumber))
                    throw new EvaDiamantException(errorString, errorNumber, ex);
                else
                    throw;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                // Transport failures leave the channel unusable; aborting releases it without the
                // blocking close handshake.
                channelTyped.Abort();
                throw;
            }
            finally
            {
                // After an Abort the state is no longer Opened, so Close runs only on success or
                // on exceptions from the callback that are not communication errors.
                if (channelTyped.State == System.ServiceModel.CommunicationState.Opened)
                    channelTyped.Close();
            }
        }


        /// <summary>
        /// Cached session shared by all requests of this instance; null until the first request
        /// that needs one.
        /// </summary>
        private SitzungTyp currentSession;
        private SitzungTyp CurrentSession
        {
            get
            {
                // Renews the session when none exists or when it expires within one minute, so
                // that a request does not start with a session that lapses mid-flight. Because
                // this getter runs inside request lambdas, a session-service call may happen while
                // the outer channel already exists.
                if (currentSession is null || currentSession.Ablaufdatum <= DateTime.Now.AddMinutes(1))
                    currentSession = CreateSession();

                return currentSession;
            }
        }

        /// <summary>
        /// Asks the session service for a new session using the configured authorisation and the
        /// provider name and password. It returns only the session object, whose ID and expiry the
        /// CurrentSession getter uses.
        /// </summary>
        private SitzungTyp CreateSession()
        {
            var response = ExecuteRequest(sessionServiceFactory, s =>
            {
                var request = new createSessionRequest1
                {
                    AutorisationsNachweis = GetAutorisationsNachweis<SessionService2008b.AutorisationsNachweisTyp>(),
                    CreateSessionRequest = new CreateSessionRequest
                    {
                        ProviderName = "PROVIDER_NAME",
                        ProviderPassword = "PROVIDER_PASSWORD"
                    }
                };

                return s.createSession(request);
            });

            return response.CreateSessionResponse.Session;
        }


        /// <summary>
        /// Each service version has its own generated authorisation type, and the shared interface
        /// lets one method fill them all. The user name is KNr followed directly by User, so KNr
        /// 12345 and User "abc" give "12345abc". KnrSpecified is set so that the serializer
        /// actually emits Knr.
        /// </summary>
        private T GetAutorisationsNachweis<T>() where T : IAutorizationsNachweis, new()
        {
            return new T()
            {
                Knr = Configuration.KNr,
                KnrSpecified = true,
                Benutzername = Configuration.KNr + Configuration.User,
                Kennwort = Configuration.Password
            };
        }

        /// <summary>
        /// Queries master data for account type 'K'. For each hit, every Personenkonto yields a
        /// preferred Konto, followed by its alternative bank connections as non-preferred entries.
        /// When AlternativeBankverbindungen is null, that account contributes only its main entry.
        /// The long Ident is narrowed to int.
        /// </summary>
        public override IEnumerable<Konto> FindKontos(int identNr)
        {
            var stammInfos = GetStammInfo(identNr, 'K');
            if (stammInfos.Count() == 0)
                return Enumerable.Empty<Konto>();

            return stammInfos.SelectMany(r => r.Personenkonto.Select(pk => new Konto
            {
                BIC = pk.BankBIC,
                IBAN = pk.BankKontonummerInternational,
                Ident = (int)r.Person.Item.Ident,
                IsPreferred = true
            }).Concat(r.Personenkonto.SelectMany(pk => pk.AlternativeBankverbindungen?.Select(k => new Konto
            {
                BIC = k.BankBIC,
                IBAN = k.BankKontonummerInternational,
                Ident = (int)r.Person.Item.Ident
            }) ?? Enumerable.Empty<Konto>())));
        }

        /// <summary>
        /// An IdentNr search ignores the other flags. It succeeds only with exactly one term that
        /// parses as an int, and then returns zero or one creditor. All other flags are combined
        /// into a single address template, and the server matches it.
        /// </summary>
        public override IEnumerable<Kreditor> FindKreditors(IEnumerable<string> searchTerms, KreditorSearchField searchFields)
        {
            if (searchFields.HasFlag(KreditorSearchField.IdentNr))
            {
                if (searchTerms != null && searchTerms.Count() == 1 && int.TryParse(searchTerms.Single(), out var ident))
                {
                    var kreditor = GetKreditor(ident);
                    if (kreditor != null)
                        return new[] { kreditor };
                }

                return new Kreditor[0];
            }

            var anschrift = new Telrovik.Finance.EvaDiamant.StammInfoService2008b.AnschriftEntitaetTyp();

            // A Name search passes each term as a separate firm-name line.
            if (searchFields.HasFlag(KreditorSearchField.Name))
                anschrift.FirmierungZeile = searchTerms.ToArray();

            // The delivery address is created on first use and shared by the Ort, PLZ and Straße
            // branches. Terms are joined with spaces, so ["Bad", "Elster"] searches Ort "Bad
            // Elster".
            if (searchFields.HasFlag(KreditorSearchField.Ort))
                (anschrift.Zustellanschrift ?? (anschrift.Zustellanschrift = new ZustellanschriftEntitaetTyp())).Ort = string.Join(" ", searchTerms);

            if (searchFields.HasFlag(KreditorSearchField.PLZ))
            {
                // Validation applies only when PLZ is the sole flag. Combined with other flags,
                // any terms are joined and sent. All on an empty string is true, so an empty term
                // passes the digit check.
                if (searchFields == KreditorSearchField.PLZ)
                {
                    if (searchTerms.Count() > 1)
                        throw new ArgumentException("Es kann nur nach einer einzigen PLZ gesucht werden.", nameof(searchTerms));

                    if (searchTerms.Any(plz => !plz.All(char.IsDigit)))
                        throw new ArgumentOutOfRangeException(nameof(searchTerms), "Es wurde eine ungültige PLZ angegeben.");
                }

                (anschrift.Zustellanschrift ?? (anschrift.Zustellanschrift = new ZustellanschriftEntitaetTyp())).Postleitzahl = string.Join(" ", searchTerms);
            }

            if (searchFields.HasFlag(KreditorSearchField.Straße))
                (anschrift.Zustellanschrift ?? (anschrift.Zustellanschrift = new ZustellanschriftEntitaetTyp())).Strasse = string.Join(" ", searchTerms);

            // Requests only the address with usage 1001 and the ident for each hit, capped at 1000
            // results, using the 2008b search service with the current session.
            var response = ExecuteRequest(stammInfoService8Factory, s =>
            {
                var request = new suchePersonenRequest1
                {
                    AutorisationsNachweis = GetAutorisationsNachweis<Telrovik.Finance.EvaDiamant.StammInfoService2008b.AutorisationsNachweisTyp>(),
                    SuchePersonenRequest = new SuchePersonenRequest
                    {
                        ErgebnisSteuerung = new ErgebnisSteuerung
                        {
                            ErgebnisDetails = new[]
                                    {
                                        "AllgemeinePerson//Anschrift/Verwendungszweck[ZahlWert=1001]",
                                        "AllgemeinePerson//Ident"
                                    },
                            MaxAnzahlErgebnisse = "1000"
                        },
                        Suchmuster = new SuchmusterTyp()
                        {
                            Schablone = new SuchmusterTypSchablone()
                            {
                                JuristischePerson = new JuristischePersonTyp()
                                {
                                    Anschrift = new[]
                                        {
                                            anschrift
                                        }
                                }
                            }
                        }
                    },
                    SitzungPraeambel = new Telrovik.Finance.EvaDiamant.StammInfoService2008b.SitzungPraeambelTyp()
                    {
                        SitzungId = CurrentSession.SitzungId
                    }
                };

                return s.suchePersonen(request);
            }).SuchePersonenResponse;

            // When the server reports more results but sends no result list, the search is treated
            // as too broad. If it sends a partial list along with that flag, the partial list is
            // returned.
            if ((response.MetaInformation?.WeitereErgebnisseVorhanden ?? false) && response.Ergebnis is null)
                throw new ArgumentException("Es wurden zu viele Suchergebnisse gefunden. Schränken Sie die Suchkriterien weiter ein.");

            // The query is lazy, so it runs when the caller enumerates it. Persons without
            // addresses are skipped. A person with more than one matching address makes
            // SingleOrDefault throw at enumeration time. The name uses the joined firm lines if
            // any exist, else "Vorname Nachname". The street joins "Hauptstr", "12" and "a" as
            // "Hauptstr 12a".
            return response.Ergebnis?.Select(e => e.Person.Item)
                .Where(e => e is StammInfoService2008b.IHasAnschrift)
                .Select(e => new { Anschrift = ((StammInfoService2008b.IHasAnschrift)e).Anschrift.SingleOrDefault(), Person = e, Zustellanschrift = ((StammInfoService2008b.IHasAnschrift)e).Anschrift.SingleOrDefault()?.Zustellanschrift })
                .Where(e => e.Anschrift != null)
                .Select(e => new Kreditor
                {
                    IdentNr = (int)e.Person.Ident,
                    Name = (e.Anschrift.FirmierungZeile?.Any() ?? false) ? string.Join(" ", e.Anschrift.FirmierungZeile) : e.Anschrift.Vorname + " " + e.Anschrift.Nachname,
                    Ort = e.Zustellanschrift?.Ort,
                    PLZ = e.Zustellanschrift?.Postleitzahl,
                    Straße = e.Zustellanschrift?.Strasse != null ? e.Zustellanschrift.Strasse + " " + e.Zustellanschrift.Hausnummer + e.Zustellanschrift.HausnummerZusatz : null,
                    Land = e.Zustellanschrift?.NationalitaetKennzeichen?.Schluessel,
                })
                ?? Enumerable.Empty<Kreditor>();
        }

        /// <summary>
        /// Looks up master data for account type 'D'. It returns null unless there is exactly one
        /// hit whose person, in its 2011a form, carries addresses. The fields are mapped the same
        /// way as in FindKreditors.
        /// </summary>
        public override Kreditor GetKreditor(int identNr)
        {
            var stammInfos = GetStammInfo(identNr, 'D');
            if (stammInfos.Count() != 1)
                return null;

            var person = stammInfos.First().Person.Item;
            if (!(person is IHasAnschrift haveAnschrift))
                return null;

            // SingleOrDefault returns null when no address with purpose 1001 is present, and null
            // is then returned. If there is more than one such address, SingleOrDefault
            // throws.
            var anschrift = haveAnschrift.Anschrift.SingleOrDefault();
            if (anschrift == null)
                return null;
            var zustellanschrift = anschrift.Zustellanschrift;

            return new Kreditor
            {
                IdentNr = (int)person.Ident,
                Name = (anschrift.FirmierungZeile?.Any() ?? false) ? string.Join(" ", anschrift.FirmierungZeile) : anschrift.Vorname + " " + anschrift.Nachname,
                Land = zustellanschrift?.NationalitaetKennzeichen?.Schluessel,
                Ort = zustellanschrift?.Ort,
                PLZ = zustellanschrift?.Postleitzahl,
                Straße = zustellanschrift?.Strasse != null ? zustellanschrift.Strasse + " " + zustellanschrift.Hausnummer + zustellanschrift.HausnummerZusatz : null,
            };
        }

        /// <summary>
        /// Fetches master data for one ident, with selectors limiting the reply to accounts of the
        /// given type, the address with usage 1001 and the ident. For example, type 'K' produces
        /// the selector "Personenkonto[Typ=K]". The reply's hit list is returned as it is.
        /// </summary>
        private IEnumerable<StammInfoService2011a.GetStammInfoTrefferTyp> GetStammInfo(int identNr, char type)
        {
            var response = ExecuteRequest(stammInfoService11Factory, s =>
            {
                var request = new getStammInfoRequest1
                {
                    AutorisationsNachweis = GetAutorisationsNachweis<StammInfoService2011a.AutorisationsNachweisTyp>(),
                    GetStammInfoRequest = new StammInfoService2011a.GetStammInfoRequest
                    {
                        Schluessel = new[]
                            {
                                new StammInfoService2011a.GetStammInfoSchluesselTyp
                                {
                                    // The key is a choice element, so the ident is boxed as long,
                                    // and ItemElementName tells the serializer to write it as
                                    // Ident.
                                    Item = (long)identNr,
                                    ItemElementName = StammInfoService2011a.ItemChoiceType.Ident
                                }
                            },
                        Selektor = new[]
                            {
                                $"Personenkonto[Typ={type}]",
                                "AllgemeinePerson//Anschrift/Verwendungszweck[ZahlWert=1001]",
                                "AllgemeinePerson//Ident"
                            }
                    },
                    SitzungPraeambel = new Telrovik.Finance.EvaDiamant.StammInfoService2011a.SitzungPraeambelTyp()
                    {
                        SitzungId = CurrentSession.SitzungId
                    },
                };

                return s.getStammInfo(request);
            });


            return response.GetStammInfoResponse1;
        }

        /// <summary>
        /// This client never provides the setting: it reports false and sets value to false.
        /// </summary>
        public override bool TryGetInternalPaymentSetting(int identNr, out bool value)
        {
            value = false;
            return false;
        }

        /// <summary>
        /// Does nothing when no technical key is stored for the invoice. Otherwise it deletes the
        /// booking for the configured Mandant through the 2021a service. Every failure is rethrown
        /// as an EvaDiamantException whose message includes the technical key, so the booking can
        /// be removed by hand.
        /// </summary>
        public override void RejectRechnung(Rechnung rechnung)
        {
            if (infoStore.TryGetValue(rechnung.Id, out var technischerSchlüssel))
            {
                try
                {
                    var response = ExecuteRequest(kontoServiceFactory, s =>
                    {
                        var request = new loescheRebBelegRequest1
                        {
                            AutorisationsNachweis = GetAutorisationsNachweis<PelriroStammService2021a.AutorisationsNachweisTyp>(),
                            LoescheRebBelegRequest = new PelriroStammService2021a.loescheRebBelegRequest
                            {
                                Mandantennummer = Configuration.Mandant,
                                TechnischerSchluessel = technischerSchlüssel
                            },
                            SitzungPraeambel = new PelriroStammService2021a.SitzungPraeambelTyp()
                            {
                                SitzungId = CurrentSession.SitzungId
                            }
                        };

                        return s.loescheRebBeleg(request);
                    });

                    // A reply with erfolg false and no fault becomes an exception, which the catch
                    // below wraps with the same manual-deletion message.
                    if (!response.LoescheRebBelegResponse.erfolg)
                        throw new InvalidOperationException("EVA-Diamant hat ohne Fehlermeldung gemeldet, dass der Beleg nicht gelöscht wurde.");
                }
                catch (Exception ex)
                {
                    throw new EvaDiamantException($"Beim Versuchen den Beleg zu löschen kam es zu einem Fehler: {ex.Message}\nBitte löschen Sie den Beleg manuell.\nTechnischer Schlüssel: {technischerSchlüssel}", ex);
                }
            }
        }

        /// <summary>
        /// Returns null or empty text unchanged. Surrounding whitespace is trimmed only when the
        /// text is too long, and what is still too long is cut to length - 1 characters plus an
        /// ellipsis. For example, "  abcdef  " with length 5 becomes "abcd…". length must be at
        /// least 1, or Substring throws.
        /// </summary>
        private static string Truncate(string text, int length)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            if (text.Length > length)
                text = text.Trim();
            if (text.Length > length)
                return text.Substring(0, length - 1) + "…";
            return text;
        }

        /// <summary>
        /// Singleline lets the message part span line breaks, and the lazy group stops at the first
        /// ", number=". For example, "[0: Konto fehlt, number=42, objectIndex=0, isError=true]"
        /// yields "Konto fehlt" and 42.
        /// </summary>
        static readonly Regex errorStringRegex = new Regex(@"\[0: (.*?), number=(\d+), objectIndex=\d+, isError=true\]", RegexOptions.Singleline);

        /// <summary>
        /// Only the first match in the fault message is used. Without a match, both outputs are
        /// null and the caller rethrows the original fault.
        /// </summary>
        private static bool TryGetErrorFromException(string exceptionMessage, out string error, out int? number)
        {
            var match = errorStringRegex.Match(exceptionMessage);
            if (match.Success)
            {
                error = match.Groups[1].Value;
                // The group holds only digits, so parsing fails only when the digits exceed the
                // int range, which throws OverflowException.
                number = int.Parse(match.Groups[2].Value);

                return true;
            }

            error = null;
            number = null;

            return false;
        }
    }
}
