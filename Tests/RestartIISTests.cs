/*
 * Stops W3SVC, shows the restart dialog modally and expects it to close by itself with IISAdmin
 * stopped and W3SVC running.
 */
using System.ServiceProcess;
using Melvevio.IIS;
using Xunit;

namespace Tests
{
	public class RestartIISTests
	{
		[Fact]
		public void RestartStopsIISAdminStartsW3SVCAndCloses()
		{
			new ServiceController("W3SVC").Stop();
			new RestartIIS().ShowDialog();
			Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("IISAdmin").Status);
			Assert.Equal(ServiceControllerStatus.Running, new ServiceController("W3SVC").Status);
		}
	}
}
