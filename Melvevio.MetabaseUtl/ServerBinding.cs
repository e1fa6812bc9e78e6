namespace Melvevio.MetabaseUtl
{
	/// <summary>
	/// Represents IIS's concept of a server binding, a triple of IP, port, and host-header
	/// Refer to http://msdn.microsoft.com/library/default.asp?url=/library/en-us/iissdk/html/1b5563ae-4c62-4f07-a285-47c258e23b23.asp
	/// a summary of the server binding format
	/// </summary>
	public class ServerBinding
	{
		/// <summary>
		/// The IP address to listen on.  An empty string listens on all assigned IP addresses
		/// </summary>
		private string ip;
		/// <summary>
		/// The TCP port number to listen on.  Concretely, "80" is the well-known HTTP port number.
		/// An empty string listens on all ports
		/// </summary>
		private string port;
		/// <summary>
		/// Host header with which to make the binding unique.  Concretely, this allows hanging
		/// multiple cname Web sites off of one IP and port number.  An empty string leaves
		/// the server binding non-unique
		/// </summary>
		private string hostHeader;
		
		/// <summary>
		/// Values are stored exactly as given; none is parsed or checked, so an empty string keeps
		/// its "all" meaning from the metabase format.
		/// </summary>
		public ServerBinding(string ip, string port, string hostHeader)
		{
			this.ip = ip;
			this.port = port;
			this.hostHeader = hostHeader;

		}

		/// <summary>
		/// Read-only accessors; a binding never changes after construction, so callers can share
		/// instances.
		/// </summary>
		public string IP
		{
			get
			{
				return ip;
			}
		}

		public string Port
		{
			get
			{
				return port;
			}
		}

		public string HostHeader
		{
			get
			{
				return hostHeader;
			}
		}

	}

}
