/*
 * Loads kifu files into an SNotation or into plain text, choosing the parser and the text encoding
 * from the file extension. ".csa" goes to the Csa reader, any extension ending in 'u' is read as
 * UTF-8, and everything else has its encoding guessed by ReadJEnc from the first bytes, falling
 * back to code page 932 when detection fails. File-path overloads sniff the file separately before
 * parsing it. Stream overloads copy the whole stream into memory through MemoryStreamFromStream,
 * detecting the encoding from the first chunk along the way.
 */
using Hnx8.ReadJEnc;
using ShogiLib;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ShogiExplorer.Data.Database
{
    /// <summary>
    /// 棋譜のロードユティリティ
    /// </summary>
    public static class KifuLoader
    {
        /// <summary>
        /// 棋譜のロード
        /// </summary>
        /// <param name="notation">ファイルの記録先</param>
        /// <param name="filename">ファイル名</param>
        /// <param name="quick">簡易フラグ</param>
        public static void Load(SNotation notation, string filename, bool quick = false)
        {
            var ext = Path.GetExtension(filename).ToLower();

            // ".csa" is tested first, so it never reaches the rule for extensions ending in 'u'.
            if (ext == ".csa")
            {
                var csa = new Csa();
                csa.Load(notation, filename);
            }
            else if (ext.Length > 0 && ext[ext.Length - 1] == 'u')
            {
                // Extensions such as ".kifu" end in 'u' and are read as UTF-8 with no detection.
                var kifu = new Kifu(quick);
                kifu.Load(notation, filename, Encoding.UTF8);
            }
            else
            {
                // Opens the file once to guess its encoding; Kifu.Load then opens it a second
                // time.
                var enc = GetEncording(filename);
                var kifu = new Kifu(quick);
                kifu.Load(notation, filename, enc);
            }
        }

        /// <summary>
        /// Stream variant: filename supplies only the extension, and sr is read from its current
        /// position.
        /// </summary>
        public static void Load(SNotation notation, Stream sr, string filename, bool quick = false)
        {
            var ext = Path.GetExtension(filename).ToLower();

            if (ext == ".csa")
            {
                var csa = new Csa();
                csa.Load(notation, sr);
            }
            else if (ext.Length > 0 && ext[ext.Length - 1] == 'u')
            {
                var kifu = new Kifu(quick);
                kifu.Load(notation, sr, Encoding.UTF8);
            }
            else
            {
                var enc = Encoding.GetEncoding(932);
                // The source is copied whole and never seeked, so it need not be seekable; enc
                // enters as 932 and is replaced when ReadJEnc recognises the first bytes. Only the
                // memory copy is disposed here, not the caller's stream.
                using (var mem = MemoryStreamFromStream(sr, ref enc))
                {
                    var kifu = new Kifu(quick);
                    kifu.Load(notation, mem, enc);
                }
            }
        }


        /// <summary>
        /// エンコーディング推定
        /// </summary>
        /// <param name="filename">ファイル名</param>
        /// <returns>エンコーディング</returns>
        public static Encoding GetEncording(string filename)
        {
            //文字コードを取得する
            var enc = System.Text.Encoding.GetEncoding(932);
            // Any failure, such as a missing or locked file, is swallowed and leaves the 932
            // default.
            try
            {
                using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    var buff = new byte[1024];
                    // Only the first 1024 bytes, or fewer for a short file, are examined.
                    var count = fs.Read(buff, 0, buff.Length);
                    string cinfo;
                    var code = ReadJEnc.JP.GetEncoding(buff, count, out cinfo);
                    if (code != null)
                    {
                        enc = code.GetEncoding();
                    }
                }
            }
            catch
            {
            }
            return enc;
        }

        /// <summary>
        /// Needs a seekable stream: it reads up to 1024 bytes and then rewinds to the start.
        /// </summary>
        public static Encoding GetEncording(Stream stream)
        {
            //文字コードを取得する
            var enc = System.Text.Encoding.GetEncoding(932);
            try
            {
                var buff = new byte[1024];
                var count = stream.Read(buff, 0, buff.Length);
                string cinfo;
                var code = ReadJEnc.JP.GetEncoding(buff, count, out cinfo);
                if (code != null)
                {
                    enc = code.GetEncoding();
                }

                // If Seek throws, the catch still returns any encoding already detected, but the
                // stream is left advanced.
                stream.Seek(0, SeekOrigin.Begin);
            }
            catch
            {
            }

            return enc;
        }

        /// <summary>
        /// Copies st into a new MemoryStream in 32 KiB reads until Read returns 0, rewinds it and
        /// hands it to the caller to dispose.
        /// </summary>
        public static MemoryStream MemoryStreamFromStream(Stream st,ref Encoding enc)
        {
            var readbuf = new byte[1024 * 32];
            bool fcheck = true;
            var mem = new MemoryStream();
            while (true)
            {
                int cnt = st.Read(readbuf, 0, readbuf.Length);
                // Detection runs once, on the first read only, and is skipped when enc is null,
                // which is then returned unchanged; a short first read, e.g. 200 bytes, gives
                // ReadJEnc just those 200.
                if (fcheck && enc != null)
                {
                    fcheck = false;
                    string r;
                    CharCode cc = ReadJEnc.JP.GetEncoding(readbuf, cnt > 1024 ? 1024 : cnt, out r);
                    if (cc != null)
                    {
                        enc = cc.GetEncoding();
                    }
                }

                // Tested after detection, so an empty stream still reaches ReadJEnc with zero
                // bytes and produces an empty MemoryStream.
                if (cnt <= 0)
                {
                    break;
                }

                mem.Write(readbuf, 0, cnt);
            }

            mem.Seek(0, SeekOrigin.Begin);
            return mem;
        }
        /// <summary>
        /// 棋譜テキストをロード
        /// </summary>
        /// <param name="filename">棋譜ファイル名</param>
        /// <returns>ロードした棋譜テキスト</returns>
        public static string Load(string filename)
        {
            string text;
            var kifuExt = Path.GetExtension(filename).ToLower();
            Encoding enc;
            if (kifuExt.Length > 0 && kifuExt[kifuExt.Length - 1] == 'u')
            {
                enc = Encoding.UTF8;
            }
            else
            {
                enc = GetEncording(filename);
            }

            // StreamReader still honours a byte-order mark, which takes precedence over enc.
            using (var sr = new StreamReader(filename, enc))
            {
                text = sr.ReadToEnd();
            }

            return text;
        }
        /// <summary>
        /// 棋譜テキストをロード
        /// </summary>
        /// <param name="filename">棋譜ファイル名</param>
        /// <returns>ロードした棋譜テキスト</returns>
        public static string Load(Stream stream, string filename)
        {
            string text;
            var enc = Encoding.GetEncoding(932);
            var kifuExt = Path.GetExtension(filename).ToLower();
            if (kifuExt.Length > 0 && kifuExt[kifuExt.Length - 1] == 'u')
            {
                enc = Encoding.UTF8;
                // Disposing this reader also closes the caller's stream, whereas the other branch
                // closes only the memory copy.
                using (var sr = new StreamReader(stream, enc))
                {
                    text = sr.ReadToEnd();
                }
            }
            else
            {
                using (var mem = MemoryStreamFromStream(stream,ref enc))
                {
                    using (var sr = new StreamReader(mem, enc))
                    {
                        text = sr.ReadToEnd();
                    }
                }
            }

            return text;
        }
    }
}
