using System;

namespace ElreTec.Controller.WirelessProtocol
{
	/// <summary>
	/// Base class for wireless errors
	/// </summary>
	[Serializable]
	public class WirelessException: ApplicationException
	{
		/// <summary>
		/// Keeps the underlying error available as InnerException.
		/// </summary>
		public WirelessException(String message, Exception innerException)
		   : base(message, innerException) { }

		public WirelessException(String message) : base(message) {; }
	}
}
