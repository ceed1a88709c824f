// Stand-in for Castle ActiveRecord (no registry serves it): the error a failed query or save
// raises, carrying its cause.
using System;

namespace Castle.ActiveRecord
{
	public class ActiveRecordException : Exception
	{
		public ActiveRecordException(string message) : base(message) { }
		public ActiveRecordException(string message, Exception innerException) : base(message, innerException) { }
	}
}
