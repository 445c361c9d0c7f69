namespace Zalnetra.CommandLine.ToolItems.Tools
{
	public class InfoTool
	{
		public InfoTool(string name, string file)
		{
		}
	}
}
