using Zalnetra.Core;
using Zalnetra.CommandLine.ToolItems.Tools;

namespace Zalnetra.CommandLine
{
	public class CommandLineJob
	{
		internal CommandLineJob(ConversionController gui, AppController app, InfoTool tool)
		{
		}
	}
}
