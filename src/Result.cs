/// <summary>
/// Holds a status string and a message string as public fields.
/// </summary>
internal class Result
{
	public string status;
	public string msg;
}
