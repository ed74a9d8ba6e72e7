namespace Telrovik.Finance.EvaDiamant
{
	/// <summary>
	/// The login header that every EVA-Diamant service version defines as its own AutorisationsNachweisTyp.
	/// </summary>
	internal interface IAutorizationsNachweis
	{
		int Knr { get; set; }

		bool KnrSpecified { get; set; }

		string Benutzername { get; set; }

		string Kennwort { get; set; }
	}
}
