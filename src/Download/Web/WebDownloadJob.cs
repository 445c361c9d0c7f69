using Zalnetra.Core;

namespace Zalnetra.Download.Web
{
	public class WebDownloadJob
	{
		internal WebDownloadJob(AppController app, DownloadItem item)
		{
		}
	}
}
