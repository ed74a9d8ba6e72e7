namespace Telrovik.Finance.Common
{
	/// <summary>
	/// A bank account of the creditor with the given Ident.
	/// </summary>
	public class Konto
	{
		public int Ident { get; set; }

		public string IBAN { get; set; }

		public string BIC { get; set; }

		public bool IsPreferred { get; set; }
	}
}
