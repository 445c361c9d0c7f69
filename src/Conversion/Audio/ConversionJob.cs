using Zalnetra.Core;

namespace Zalnetra.Conversion.Audio
{
	public class ConversionJob
	{
		internal ConversionJob(ConversionController gui, AppController app, AudioProgress progress)
		{
		}

		public void gg()
		{
		}

		public void gi(string displayStatus)
		{
		}
	}
}
