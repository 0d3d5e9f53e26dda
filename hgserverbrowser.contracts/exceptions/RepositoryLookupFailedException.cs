/*
 * Exception for a failed repository lookup, with an optional inner exception that keeps the
 * underlying cause.
 */
using System;

namespace hgserverbrowser.contracts.exceptions
{
	public class RepositoryLookupFailedException : Exception
	{
		public RepositoryLookupFailedException(string message) : base(message) { }
		public RepositoryLookupFailedException(string message, Exception innerException) : base(message, innerException) { }
	}
}
