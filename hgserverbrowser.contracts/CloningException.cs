/*
 * Exception type that takes only a message and passes it to the base Exception.
 */
using System;

namespace hgserverbrowser.contracts
{
	public class CloningException : Exception
	{
		public CloningException(string message) : base(message) { }
	}
}
