// Stand-in for the Windows services IIS runs as (System.ServiceProcess.ServiceController), with
// the members RestartIIS calls: each service's state is kept by name in this process, Running at
// first, and a Stop or Start changes it at once.
using System.Collections.Generic;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		Running = 4,
	}

	public class ServiceController
	{
		private static Dictionary<string, ServiceControllerStatus> states = new Dictionary<string, ServiceControllerStatus>(StringComparer.OrdinalIgnoreCase);
		private string name;

		public ServiceController(string name)
		{
			this.name = name;
		}

		public ServiceControllerStatus Status
		{
			get
			{
				lock (states)
					return states.ContainsKey(name) ? states[name] : ServiceControllerStatus.Running;
			}
		}

		public bool CanStop
		{
			get { return Status == ServiceControllerStatus.Running; }
		}

		public void Stop()
		{
			lock (states)
				states[name] = ServiceControllerStatus.Stopped;
		}

		public void Start()
		{
			lock (states)
				states[name] = ServiceControllerStatus.Running;
		}

		public void WaitForStatus(ServiceControllerStatus desiredStatus)
		{
			while (Status != desiredStatus)
				Threading.Thread.Sleep(100);
		}
	}
}
