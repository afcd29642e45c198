/*
 * Creates a new, empty notation database file whose storage options come from a DatabaseNewParam.
 */
using ShogiExplorer.Data.Database;
using System.IO;

namespace ShogiExplorer.Domain
{
	public class DatabaseNew
	{
		public void Excecute(DatabaseNewParam param)
		{
			NotationDBFlags flags = NotationDBFlags.None;
			if (param.SaveOriginalData)
				flags |= NotationDBFlags.IncludeOriginal;
			if (param.SavePositionData)
				flags |= NotationDBFlags.UsePosition;
			if (param.RelativeFilename)
				flags |= NotationDBFlags.IsRelativePath;

			// The call refuses to overwrite an existing file. The using block disposes the
			// database even if Create throws.
			if (File.Exists(param.FileName))
			{
				throw new ErrorException(ErrorNo.ErrorFileFound);
			}
			using (var db = new NotationDB(flags))
			{
				db.Description = param.Description;
				db.Create(param.FileName);
				db.Close();
			}
		}
	}
}
