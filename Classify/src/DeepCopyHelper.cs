/*
 * Deep-copies an object by round-tripping it through BinaryFormatter in a memory stream, which
 * yields a separate object graph.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Classify
{
	/// <summary>
	/// オブジェクトコピー用のヘルパー
	/// </summary>
	static class DeepCopyHelper
	{
		/// <summary>
		/// オブジェクトをDeepCopyする
		/// </summary>
		/// <typeparam name="T">コピー元／コピー先のオブジェクトの型</typeparam>
		/// <param name="target">コピー元のオブジェクト</param>
		/// <returns>コピーされた新しいオブジェクト</returns>
		public static T DeepCopy<T>(T target)
		{
			// Serialize throws unless every type reachable from target is serializable.
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Serializeメソッドで出力
				formatter.Serialize(memoryStream, target);

				// ストリームの位置を先頭にする
				memoryStream.Position = 0;

				// Position was reset to 0 above so Deserialize reads from the start of what was
				// written.
				return (T)formatter.Deserialize(memoryStream); ;
			}
		}
	}



}
