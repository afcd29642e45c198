/*
 * Cuts one sprite sheet into 32 equal cells, 8 columns by 4 rows, and holds each cell as its own
 * texture in a list that callers index by cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ShogiBoard.Controls
{
    // 自分にははじめテクスチャのローディングは時間がかかるものだと勝手にイメージしていたので、
    // 駒の画像をはじめ読み込む際にファイルごとに WorkerThread を割り当てて並列にしていたが、
    // 実はテクスチャのロードは同期的に行われるらしい（つまり並列で行ってもまったく速くない）
    // おまけに1つの画像をテクスチャに分割する処理がかなり遅い（原因は分からない）ので、
    // 画像自体はあらかじめ組み込んでおいて開始時にロードするようにした。
    public class PieceImages : IDisposable
    {
        private List<BoardImage> images = new List<BoardImage>();

        public PieceImages()
        {
        }

        public IReadOnlyList<BoardImage> Images { get { return images; } }

        public void LoadImage(Bitmap bmp)
        {
            // Integer division drops any remainder pixels at the sheet's right and bottom edges.
            var width = bmp.Width / 8;
            var height = bmp.Height / 4;
            // One scratch bitmap serves every cell; it is cleared to transparent before each copy
            // so nothing from the previous cell remains, and LoadImage uploads it before the next
            // copy overwrites it.
            using (var wk = new Bitmap(width, height, bmp.PixelFormat))
            {
                using (var gr = Graphics.FromImage(wk))
                {
                    for (int j = 0; j < 4; ++j)
                    {
                        for (int i = 0; i < 8; ++i)
                        {
                            gr.Clear(Color.Transparent);
                            // Columns are read right to left, so index j*8 + i holds sheet column
                            // 7 - i of row j; index 0 is the top-right cell and index 8 the
                            // right-most cell of the second row.
                            gr.DrawImage(bmp, new Rectangle(0, 0, width, height),
                                (7 - i) * width, j * height, width, height, GraphicsUnit.Pixel);
                            var img = new BoardImage();
                            img.LoadImage(wk);
                            // Each call appends, so loading twice gives 64 entries.
                            images.Add(img);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Deletes every texture and empties the list.
                foreach (var img in images)
                {
                    img.Dispose();
                }
                images.Clear();
            }
        }
    }
}
