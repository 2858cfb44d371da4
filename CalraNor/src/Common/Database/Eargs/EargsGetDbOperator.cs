/*
 * Event data carrying the name of a database operator being obtained.
 */
using System;

namespace CalraNor.Common.Database.Eargs
{
	public class EargsGetDbOperator : EventArgs
	{
		public EargsGetDbOperator()
		{
		}

		public String OperatorName { get; set; }
	}
}
