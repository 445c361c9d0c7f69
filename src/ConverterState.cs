namespace Zalnetra
{
	/// <summary>
	/// The type of MainForm's state field.
	/// </summary>
	public class ConverterState
	{
	}
}
