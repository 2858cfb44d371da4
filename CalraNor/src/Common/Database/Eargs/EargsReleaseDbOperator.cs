/*
 * Event data carrying the name of a database operator being released.
 */
using System;

namespace CalraNor.Common.Database.Eargs
{
	/// <summary>
	/// 释放连接
	/// </summary>
	public class EargsReleaseDbOperator : EventArgs
	{
		public EargsReleaseDbOperator()
		{
		}

		public String OperatorName { get; set; }
	}
}
