using System;

namespace ShogiExplorer.Domain
{
	/// <summary>
	/// エラー例外
	/// </summary>
	public class ErrorException : Exception
	{
		/// <summary>
		///		エラー番号
		/// </summary>
		public ErrorNo ErrorNo {get; set;}
		/// <summary>
		/// The message is resolved from the error number, so catch blocks can show ex.Message
		/// directly.
		/// </summary>
		public ErrorException(ErrorNo no):base(no.ToStr())
		{
			ErrorNo = no;
		}
	}
}
