/*
 * Turns strings into textures by drawing them with GDI+, optionally with an outline. StringImages
 * keeps them in a list in the order they are added. StringImages2 caches them by string and draws
 * with a font, brush and edge color stored beforehand through SetFont. Both own the textures they
 * create and delete them on Dispose, and StringImages2 also owns the font and brush.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ShogiBoard.Controls
{
    // 文字列を画像として持つクラス
    public class StringImages : IDisposable
    {
        private List<BoardImage> images = new List<BoardImage>();

        // コンストラクタ
        public StringImages()
        {
        }

        public IReadOnlyList<BoardImage> Images { get { return images; } }

        // リソースを登録する
        public void AddImage(Graphics gr, Font font, string str, Brush brush)
        {
            // テクスチャを作る
            var size = gr.MeasureString(str, font);
            // Sized from MeasureString on the caller's Graphics and truncated to whole pixels.
            using (Bitmap bitmap = new System.Drawing.Bitmap((int)size.Width, (int)size.Height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var gr2 = Graphics.FromImage(bitmap))
                {
                    gr2.DrawString(str, font, brush, 0, 0);
                }

                // リソースの作成
                BoardImage image = new BoardImage();
                image.LoadImage(bitmap);
                // Images are indexed by the order of AddImage calls.
                images.Add(image);
            }
        }

        public void AddImage(Graphics gr, Font font, string str, Brush brush, Color edge)
        {
            // テクスチャを作る
            var size = gr.MeasureString(str, font);
            // The three extra pixels make room for the copies drawn up to 2 pixels right and down
            // and for the 1-pixel shift of the main text.
            size.Width += 3;
            size.Height += 3;
            using (Bitmap bitmap = new System.Drawing.Bitmap((int)size.Width, (int)size.Height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var gr2 = Graphics.FromImage(bitmap))
                {

                    using (var edge_brush = new SolidBrush(edge))
                    {
                        // Drawing the edge color at the four corners of a 2-pixel square with the
                        // text itself at (1, 1) in the middle leaves a border about one pixel wide
                        // around each glyph.
                        gr2.DrawString(str, font, edge_brush, new Point(0, 0));
                        gr2.DrawString(str, font, edge_brush, new Point(2, 0));
                        gr2.DrawString(str, font, edge_brush, new Point(0, 2));
                        gr2.DrawString(str, font, edge_brush, new Point(2, 2));
                    }
                    gr2.DrawString(str, font, brush, new Point(1, 1));
                }

                // リソースの作成
                var image = new BoardImage();
                image.LoadImage(bitmap);
                // Nearest sampling keeps the outline's pixels from being blended with their
                // neighbors when scaled.
                image.TextureFilterNearest();
                images.Add(image);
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
                foreach (var img in images)
                {
                    img.Dispose();
                }
                images.Clear();
            }
        }
    }

    // ちからわざの StringImages 二号
    public class StringImages2
    {
        /// <summary>
        /// Keyed only by the string and shared by AddImage and AddImageEdge, so whichever builds a
        /// string first decides its look for both, and a later SetFont does not change cached
        /// entries until Clear.
        /// </summary>
        private Dictionary<string, BoardImage> images = new Dictionary<string, BoardImage>();
        private Font keepFont;
        private Brush keepBrush;
        private Color keepEdgeColor;

        public StringImages2()
        {
        }

        /// <summary>
        /// Takes ownership: the previous font and brush are disposed here, and the new ones by a
        /// later SetFont or Dispose, so callers should not dispose them themselves.
        /// </summary>
        public void SetFont(Font font, Brush brush, Color edge)
        {
            keepFont?.Dispose();
            keepBrush?.Dispose();
            keepFont = font;
            keepBrush = brush;
            keepEdgeColor = edge;
        }

        /// <summary>
        /// Deletes all cached textures but keeps the font, brush and edge color, so strings are
        /// rebuilt with the current settings on next use.
        /// </summary>
        public void Clear()
        {
            foreach (var img in images)
            {
                img.Value.Dispose();
            }
            images.Clear();
        }

        /// <summary>
        /// Returns null when the string has not been added yet.
        /// </summary>
        public BoardImage GetImage(string str)
        {
            if (!images.ContainsKey(str))
            {
                return null;
            }
            return images[str];
        }

        /// <summary>
        /// SetFont must have run first, since the stored font and brush are used as they are; an
        /// existing entry is returned without drawing anything new.
        /// </summary>
        public BoardImage AddImage(Graphics gr, string str)
        {
            var img = GetImage(str);
            if (img != null)
            {
                return img;
            }

            var font = keepFont;
            var brush = keepBrush;

            var size = gr.MeasureString(str, font);
            using (Bitmap bitmap = new System.Drawing.Bitmap((int)size.Width, (int)size.Height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var gr2 = Graphics.FromImage(bitmap))
                {
                    gr2.DrawString(str, font, brush, 0, 0);
                }

                // リソースの作成
                img = new BoardImage();
                img.LoadImage(bitmap);
                images.Add(str, img);
            }
            return img;
        }

        /// <summary>
        /// Same padding and outline drawing as the edged StringImages.AddImage, using the stored
        /// edge color.
        /// </summary>
        public BoardImage AddImageEdge(Graphics gr, string str)
        {
            var img = GetImage(str);
            if (img != null)
            {
                return img;
            }

            var font = keepFont;
            var brush = keepBrush;
            var edge = keepEdgeColor;

            var size = gr.MeasureString(str, font);
            size.Width += 3;
            size.Height += 3;

            using (Bitmap bitmap = new System.Drawing.Bitmap((int)size.Width, (int)size.Height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var gr2 = Graphics.FromImage(bitmap))
                {

                    using (var edge_brush = new SolidBrush(edge))
                    {
                        gr2.DrawString(str, font, edge_brush, new Point(0, 0));
                        gr2.DrawString(str, font, edge_brush, new Point(2, 0));
                        gr2.DrawString(str, font, edge_brush, new Point(0, 2));
                        gr2.DrawString(str, font, edge_brush, new Point(2, 2));
                    }
                    gr2.DrawString(str, font, brush, new Point(1, 1));
                }

                // リソースの作成
                img = new BoardImage();
                img.LoadImage(bitmap);
                img.TextureFilterNearest();
                images.Add(str, img);
            }
            return img;
        }

        /// <summary>
        /// Releases the font and brush as well as every cached texture.
        /// </summary>
        public void Dispose()
        {
            keepFont?.Dispose();
            keepBrush?.Dispose();
            foreach (var img in images)
            {
                img.Value.Dispose();
            }
            images.Clear();
        }
    }

}
