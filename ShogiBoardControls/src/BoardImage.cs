/*
 * Wraps one OpenGL 2D texture: the constructor allocates a texture name, LoadImage uploads a GDI+
 * bitmap into it and records its pixel size, and Dispose deletes it. Each of these GL calls acts
 * on the current context, so the board's context must be current when they run.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using OpenTK.Graphics.OpenGL;

namespace ShogiBoard.Controls
{
    // 画像を管理するテクスチャ
    public class BoardImage : IDisposable
    {
        private int textureId;

        // コンストラクタ
        public BoardImage()
        {
            // Allocates the name only; Width and Height stay 0 until LoadImage.
            textureId = GL.GenTexture();
        }

        // テクスチャのIDを返す
        public int TextureId { get { return textureId; } }

        // 画像の幅を返す
        public int Width { get; private set; }

        // 画像の高さを返す
        public int Height { get; private set; }

        // 画像を読み込む
        public void LoadImage(Bitmap bitmap)
        {
            this.Width = bitmap.Width;
            this.Height = bitmap.Height;
            // Linear filtering blends neighboring texels when drawn at a non-native size, and
            // clamping keeps edge texels from wrapping to the opposite side.
            GL.BindTexture(TextureTarget.Texture2D, textureId);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);
            loadImage(bitmap, 0);
        }
        private void loadImage(Bitmap bitmap, int level)
        {
            // 24-bit RGB bitmaps are read as they are and all other formats are converted to
            // 32-bit ARGB while locking; GDI+ stores these as B, G, R (and A) bytes in memory,
            // which is why Bgr and Bgra are passed to TexImage2D.
            var lockBits = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                ImageLockMode.ReadOnly, bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb
                    ? bitmap.PixelFormat : System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            PixelInternalFormat internalFormat = PixelInternalFormat.Rgba;
            OpenTK.Graphics.OpenGL.PixelFormat pixelFormat = OpenTK.Graphics.OpenGL.PixelFormat.Bgra;
            if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format24bppRgb)
            {
                internalFormat = PixelInternalFormat.Rgb;
                pixelFormat = OpenTK.Graphics.OpenGL.PixelFormat.Bgr;
            }

            GL.TexImage2D(TextureTarget.Texture2D, level, internalFormat, bitmap.Width, bitmap.Height, 0,
                pixelFormat, PixelType.UnsignedByte, lockBits.Scan0);
            // Unlocked only after TexImage2D has copied the pixels from Scan0.
            bitmap.UnlockBits(lockBits);
        }

        /// <summary>
        /// Switches this texture to nearest sampling so texels are not blended when scaled; the
        /// texture is left bound.
        /// </summary>
        public void TextureFilterNearest()
        {
            GL.BindTexture(TextureTarget.Texture2D, textureId);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Nearest);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Nearest);
        }

        // インスタンスを破棄する
        public void Dispose()
        {
            // Zeroing the id makes a second Dispose skip the delete.
            if (textureId != 0)
            {
                GL.DeleteTexture(textureId);
                textureId = 0;
            }
        }
    }
}
