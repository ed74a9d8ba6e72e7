namespace Telrovik.Client.Presentation.List
{
	/// <summary>
	/// A list whose rows are edited in place, which gets the editable preview.
	/// </summary>
	internal interface IEditableList
	{
	}
}
