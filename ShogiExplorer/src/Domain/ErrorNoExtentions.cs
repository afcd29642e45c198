/*
 * Turns an ErrorNo into a user-facing message taken from the application resources. ToStr is used
 * as the ErrorException message. An error number with no entry in the table falls back to the enum
 * member's name, so unmapped values still produce some text instead of throwing.
 */
using System.Collections.Generic;
using ShogiExplorer.Properties;

namespace ShogiExplorer.Domain
{
	public static class ErrorNoExtentions
	{
		/// <summary>
		///		エラー番号を文字列にする
		/// </summary>
		/// <param name="no">エラー番号</param>
		/// <returns>エラー文字列</returns>
		public static string ToStr(this ErrorNo no)
		{
			if (errToMsg.ContainsKey(no))
			{
				return errToMsg[no];
			}
			return no.ToString();
		}

		/// <summary>
		/// The table is built once, when the type is first used, so it holds the resource strings
		/// from that moment.
		/// </summary>
		static Dictionary<ErrorNo, string> errToMsg = new Dictionary<ErrorNo, string>
		{
				{ErrorNo.FileAdd, Resources.fileadderror_Text},
				{ErrorNo.FileLoading, Resources.errorLoading_Text},
				{ErrorNo.Processing, Resources.errorProcessing_Text},
				{ErrorNo.ErrorState, Resources.errorState_Text},
				{ErrorNo.ErrorReadOnly, Resources.errorReadOnly_Text},
				{ErrorNo.ErrorFileAdd0, Resources.errorFileAdd0_Text},
				{ErrorNo.ErrorSameFolder, Resources.errorSameFolder_Text},
				{ErrorNo.ErrorFileFound,Resources.errorFileFound_Text},
				{ErrorNo.ErrorFolderFound, Resources.errorFolderFound_Text},
				{ErrorNo.ErrorFavoriteAdd, Resources.errorfavoriteAdd_Text},
		};

	}
}
