/*
 * Holds a kifu file's original bytes as a gzip-compressed blob together with its uncompressed
 * length. Store fills Data and Size from a file; Load and OpenStream read Data back. Load relies
 * on Size to allocate its buffer, so the two properties must come from the same Store call.
 */
using SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 棋譜の原本データ
    /// </summary>
    public class OriginalData
    {
        /// <summary>
        /// ID
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// 圧縮データ
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// 解凍後のサイズ
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// 圧縮して記録
        /// </summary>
        /// <param name="filename"></param>
        public void Store(string filename)
        {
            using (FileStream input = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
              	using (MemoryStream output = new MemoryStream())
              	{
					using (GZipStream sw = new GZipStream(output, CompressionMode.Compress))
					{
						// The whole file goes into one buffer sized by its length, so that length
						// must fit in an int.
						byte[] buffer = new byte[input.Length];
						input.Read(buffer, 0, (int)input.Length);
						sw.Write(buffer, 0, (int)input.Length);
						// Closing the GZipStream writes the remaining compressed data and the
						// trailer, so ToArray must come after it; MemoryStream.ToArray still works
						// on a closed stream.
						sw.Close();
						this.Data = output.ToArray();
						this.Size = (int)input.Length;
					}
				}
            }
        }

        /// <summary>
        /// 解凍したデータを得る
        /// </summary>
        /// <returns></returns>
        public byte[] Load()
        {
            byte[] buffer;
            using (MemoryStream mem = new MemoryStream(this.Data))
            {
                using (GZipStream sr = new GZipStream(mem, CompressionMode.Decompress))
                {
                    buffer = new byte[Size];
                    int total = 0;
                    while (total < Size)
                    {
                        // Read may return fewer bytes than asked, so the loop continues until Size
                        // bytes have arrived; if the data ends early, the rest of the buffer stays
                        // zero.
                        int n = sr.Read(buffer, total, Size - total);
                        if (n == 0)
                            break;
                        total += n;
                    }
                    return buffer;
                }
            }
        }

        /// <summary>
        /// 解凍された棋譜テキストを得る
        /// </summary>
        /// <returns></returns>
        public Stream OpenStream()
        {
            var mem = new MemoryStream(this.Data);
            // The caller owns the returned stream; disposing it also disposes the MemoryStream
            // beneath it.
            var result = new GZipStream(mem, CompressionMode.Decompress);
            return result;
        }
    }
}
