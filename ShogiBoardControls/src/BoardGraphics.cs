/*
 * Draws the shogi board with OpenTK immediate-mode OpenGL on a GLControl, keeping a fixed model
 * space (boardSize) fitted into the control. Resze derives a uniform scale and centering offsets
 * from the control's size, and Initialize and Resze load them into the projection and modelview
 * matrices. Most draw calls therefore take model coordinates with the origin at the top-left and y
 * growing downward. A frame runs as BeginDraw, then any Draw or Fill calls, then EndDraw to swap
 * buffers, and BeginDraw returns false until Initialize has run. ModelPosFromScreenPos and
 * ModelPosToScreenPos convert between control pixels and model coordinates using the same scale
 * and offsets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using OpenTK.Graphics.OpenGL;

namespace ShogiBoard.Controls
{
    // 図形の描画を直接扱うクラス
    public class BoardGraphics
    {
        private OpenTK.GLControl glcontrol;
        /// <summary>
        /// Model-space size the board is laid out in; Resze fits it into the control and keeps its
        /// aspect ratio.
        /// </summary>
        private readonly Size boardSize;
        /// <summary>
        /// Smallest on-screen size; below it Resze uses this size as is and stops shrinking the
        /// board.
        /// </summary>
        private readonly Size boardMinSize;
        /// <summary>
        /// Model-to-pixel factor set by Resze; 1.0 means one model unit is one pixel.
        /// </summary>
        private float scale = 1.0f;
        private float fontScale = 1.0f;
        /// <summary>
        /// Pixel margin that centers the fitted board; Initialize and Resze put it into the
        /// projection, and the coordinate conversions, DrawImage3 and DrawTile take it back out.
        /// </summary>
        private int offset_x;
        private int offset_y;
        /// <summary>
        /// Set by Initialize; until then Resze only records scale and offsets, and BeginDraw
        /// returns false.
        /// </summary>
        private bool initializeFlag = false;

        /// <summary>
        /// Only stores the arguments and makes no GL calls, so it can run before the control has a
        /// usable context.
        /// </summary>
        public BoardGraphics(OpenTK.GLControl control, Size defsize, Size minsize)
        {
            glcontrol = control;
            boardSize = defsize;
            boardMinSize = minsize;
        }

        // 駒画像を漢字になったとき用のスケールを返す
        public float Scale { get { return scale; } }
        // フォント表示用のスケールを返す
        public float FontScale { get { return fontScale; } }

        public int Width { get { return glcontrol.Width; } }
        public int Height { get { return glcontrol.Height; } }

        // 表示を初期化する
        public void Initialize(Color backColor)
        {
            // GL state belongs to the current context, so this control's context is made current
            // before anything is set.
            if (!glcontrol.Context.IsCurrent)
            {
                glcontrol.MakeCurrent();
            }
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            // Together with the flip and translate below, this maps a vertex (x, y) to the control
            // pixel (x + offset_x, y + offset_y) counted from the top-left corner, so y grows
            // downward like WinForms mouse coordinates.
            GL.Ortho(0, glcontrol.Width, 0, glcontrol.Height, -1.0f, 1.0f);
            // set origin to bottom left corner
            GL.Scale(1, -1, 1);
            GL.Translate(offset_x, -glcontrol.Height + offset_y, 0);
            GL.Viewport(0, 0, glcontrol.Width, glcontrol.Height);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            // Model units are multiplied by scale before projection, so model (x, y) lands on
            // pixel (x*scale + offset_x, y*scale + offset_y), the formula ModelPosToScreenPos
            // uses.
            GL.Scale(scale, scale, 1.0f);
            GL.ClearColor(backColor);

            // GL_BLEND 有効にしないと背景が真っ黒になる
            GL.Enable(EnableCap.Blend);
            // Standard alpha blending, so transparent texels in piece and text textures let what
            // is already drawn show through.
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            // GL_TEXTURE_2D 有効にしないと 線とか引けない
            GL.Enable(EnableCap.Texture2D);
            // ついでに設定
            GL.Enable(EnableCap.LineSmooth);
            GL.Enable(EnableCap.PointSmooth);
            GL.Hint(HintTarget.LineSmoothHint, HintMode.Nicest);
            GL.Hint(HintTarget.PointSmoothHint, HintMode.Nicest);
            GL.Enable(EnableCap.Multisample);
            GL.Hint(HintTarget.MultisampleFilterHintNv, HintMode.Nicest);

            // Only after this does Resze reload the matrices and does BeginDraw start frames.
            initializeFlag = true;
        }

        // 表示をリサイズする
        public void Resze(float dpi = 96.0f)
        {
            // Fits boardSize into the control: first try the full width, and if the derived height
            // is too tall use the full height instead. Example: board 800x600 in a 1000x600
            // control gives height 750, too tall, so height becomes 600 and width 800.
            int width = glcontrol.Width;
            int height = boardSize.Height * glcontrol.Width / boardSize.Width;
            if (height > glcontrol.Height)
            {
                height = glcontrol.Height;
                width = boardSize.Width * glcontrol.Height / boardSize.Height;
            }
            // If either side drops below the minimum, both sides are replaced by boardMinSize, so
            // the board stops shrinking and can extend past the control.
            if (width < boardMinSize.Width || height < boardMinSize.Height)
            {
                width = boardMinSize.Width;
                height = boardMinSize.Height;
            }
            // Derived from the width only; in the example 800 / 800 gives 1.0.
            scale = (float)width / boardSize.Width;
            // Also cancels the display DPI against 96: scale 1.0 at 144 dpi gives 96 * 1.0 / 144,
            // about 0.667.
            fontScale = 96.0f * scale / dpi;

            // Leftover space is split evenly: the example's 1000 - 800 = 200 gives offset_x 100
            // and offset_y 0; when the board is larger than the control the offset is 0, never
            // negative.
            int offset_x = glcontrol.Width > width ? (glcontrol.Width - width) / 2 : 0;
            int offset_y = glcontrol.Height > height ? (glcontrol.Height - height) / 2 : 0;
            // Stored before the initialization check, so a later Initialize picks up these offsets
            // and scale even when Resze ran first.
            this.offset_x = offset_x;
            this.offset_y = offset_y;

            // まだ初期化が済んでいない場合はやらない
            if (!initializeFlag)
            {
                return;
            }
            if (!glcontrol.Context.IsCurrent)
            {
                glcontrol.MakeCurrent();
            }
            // Rebuilds the same matrices as Initialize from the new size, scale and offsets.
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GL.Ortho(0, glcontrol.Width, 0, glcontrol.Height, -1.0f, 1.0f);
            // set origin to bottom left corner
            GL.Scale(1, -1, 1);
            GL.Translate(offset_x, -glcontrol.Height + offset_y, 0);
            GL.Viewport(0, 0, glcontrol.Width, glcontrol.Height);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            GL.Scale(scale, scale, 1.0f);
        }

        // 表示用の描画を開始する
        // 初期化が済んでいなければ falseを返す
        public bool BeginDraw()
        {
            if(initializeFlag == false)
            {
                return false;
            }
            if (!glcontrol.Context.IsCurrent)
            {
                glcontrol.MakeCurrent();
            }
            // Clears only the color buffer, to the color given to Initialize; matrix mode is left
            // at Projection, and the drawing methods that push matrices switch to Modelview first.
            GL.MatrixMode(MatrixMode.Projection);
            GL.Clear(ClearBufferMask.ColorBufferBit);
            return true;
        }

        // 表示用の描画を完了する
        public void EndDraw()
        {
            // Presents everything drawn since BeginDraw by swapping the control's back and front
            // buffers.
            glcontrol.SwapBuffers();
        }

        // 画像を描く
        public void DrawImage(BoardImage image, int x, int y)
        {
            // Uses the image's own pixel size as a size in model units, so it grows and shrinks
            // with scale.
            DrawImage(image, x, y, image.Width, image.Height);
        }

        // 画像を指定した矩形に描く
        public void DrawImage(BoardImage image, Rectangle rect)
        {
            DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
        }
        /// <summary>
        /// The color multiplies the texture's colors and alpha, so white leaves the image unchanged
        /// and a color with alpha below 255 draws it translucent.
        /// </summary>
        public void DrawImage(BoardImage image, Rectangle rect, Color color)
        {
            drawImageInner(image, rect.X, rect.Y, rect.Width, rect.Height, color);
        }

        // 画像を指定した場所に描く
        public void DrawImage(BoardImage image, int x, int y, int width, int height)
        {
            drawImageInner(image, x, y, width, height, Color.White);
        }

        // 画像を指定した場所にピクセル単位で描く
        public void DrawImage2(BoardImage image, int x, int y, int width, int height)
        {
            // 座標変換を空にして丸まらないように！
            GL.MatrixMode(MatrixMode.Modelview);
            // Position is in model units and multiplied by scale here, while width and height stay
            // in pixels because the identity modelview drops the scale. Example: scale 0.5 and x
            // 100 put the left edge at pixel 50 + offset_x at native width. Push and Pop restore
            // the scaled modelview for later calls.
            GL.PushMatrix();
            GL.LoadIdentity();
            drawImageInner(image, x * scale, y * scale, width, height, Color.White);
            GL.PopMatrix();
        }
        /// <summary>
        /// Draws one textured quad with the image's top-left texel at (x, y); bitmap rows are
        /// uploaded top row first and y grows downward, so the image appears upright.
        /// </summary>
        private void drawImageInner(BoardImage image, float x, float y, float width, float height, Color color)
        {
            GL.BindTexture(TextureTarget.Texture2D, image.TextureId);
            GL.Begin(PrimitiveType.Quads);
            // Set before the vertices so it applies to the whole quad and is multiplied with the
            // texture.
            GL.Color4(color);
            GL.TexCoord2(0.0f, 0.0f);
            GL.Vertex2(x, y);
            GL.TexCoord2(1.0f, 0.0f);
            GL.Vertex2(x + width, y);
            GL.TexCoord2(1.0f, 1.0f);
            GL.Vertex2(x + width, y + height);
            GL.TexCoord2(0.0f, 1.0f);
            GL.Vertex2(x, y + height);
            GL.End();
            // unbind
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }

        // 画像を指定した場所に描く
        public void DrawImage3(BoardImage image, int x, int y, int width, int height)
        {
            // 座標変換を空にして丸まらないように！
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();
            // Coordinates are control pixels: the identity modelview removes scale, and
            // subtracting the offsets cancels the projection's translation, so (0, 0) is the
            // control's top-left corner wherever the board is centered.
            drawImageInner(image, x - offset_x, y - offset_y, width, height, Color.White);
            GL.PopMatrix();
        }

        // 画像をタイル状に全面に描く
        public void DrawTile(BoardImage image)
        {
            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();
            GL.LoadIdentity();
            // Covers the whole control, not only the board area, with unscaled tiles starting at
            // its top-left corner; the last row and column may extend past the edge. The image
            // needs a nonzero width and height, since they are the loop steps.
            for (int y = 0; y < glcontrol.Height; y += image.Height)
            {
                for (int x = 0; x < glcontrol.Width; x += image.Width)
                {
                    drawImageInner(image, x - offset_x, y - offset_y, image.Width, image.Height, Color.White);
                }
            }
            GL.PopMatrix();
        }

        // 指定した幅に合わせて、最適な画像を選択して返す
        public BoardImage SelectImage(IReadOnlyList<BoardImage> images, int width, int height)
        {
            // Needs a non-empty list. Returns the last image in list order whose width exceeds
            // width * scale, or images[0] if none does; height is not consulted. Example with
            // widths 200, 100, 50 and width 60 at scale 1: 200 and 100 qualify and 100 is
            // returned, so a largest-first list yields the smallest image still wider than the
            // target.
            BoardImage selected = images[0];
            float newWidth = width * scale;
            foreach (var image in images)
            {
                if (image.Width > newWidth)
                {
                    selected = image;
                }
            }
            return selected;
        }

        // 指定した線色で四角形を引く
        public void DrawRectanble(int x, int y, int width, int height, Color color, int lineWidth = 1)
        {
            // The line width is in pixels, not scaled, and stays in effect for later line drawing.
            GL.LineWidth(lineWidth);
            GL.Begin(PrimitiveType.LineLoop);
            GL.Color4(color);
            GL.Vertex2(x, y);
            GL.Vertex2(x + width, y);
            GL.Vertex2(x + width, y + height);
            GL.Vertex2(x, y + height);
            GL.Vertex2(x, y);
            GL.End();
        }
        /// <summary>
        /// Same outline as the overload above, taking the corners from rect.
        /// </summary>
        public void DrawRectanble(Rectangle rect, Color color, int lineWidth = 1)
        {
            GL.LineWidth(lineWidth);
            GL.Begin(PrimitiveType.LineLoop);
            GL.Color4(color);
            GL.Vertex2(rect.X, rect.Y);
            GL.Vertex2(rect.X + rect.Width, rect.Y);
            GL.Vertex2(rect.X + rect.Width, rect.Y + rect.Height);
            GL.Vertex2(rect.X, rect.Y + rect.Height);
            GL.Vertex2(rect.X, rect.Y);
            GL.End();
        }

        // 指定した線色で線を引く
        public void DrawLine(int x1, int y1, int x2, int y2, Color color, int lineWidth = 1)
        {
            // Endpoints are model units; the width is in pixels and is not restored afterwards.
            GL.LineWidth(lineWidth);
            GL.Begin(PrimitiveType.Lines);
            GL.Color4(color);
            GL.Vertex2(x1, y1);
            GL.Vertex2(x2, y2);
            GL.End();
        }

        // 指定した色で四角形を埋める
        public void FillRectangle(Rectangle rect, Color color)
        {
            // Fills using the color's alpha as well, so translucent colors blend over what is
            // already drawn.
            GL.Begin(PrimitiveType.Polygon);
            GL.Color4(color);
            GL.Vertex2(rect.X, rect.Y);
            GL.Vertex2(rect.X + rect.Width, rect.Y);
            GL.Vertex2(rect.X + rect.Width, rect.Y + rect.Height);
            GL.Vertex2(rect.X, rect.Y + rect.Height);
            GL.End();
        }

        // 指定した色で楕円を埋める
        public void FillEllipse(int x, int y, float radius, Color color)
        {
            // Fills a 30-sided polygon around center (x, y) with the same radius in both
            // directions; Color3 drops the alpha channel, so the fill is opaque.
            float tmpR = radius;

            GL.Begin(PrimitiveType.Polygon);
            GL.Color3(color);
            for (int i = 0; i < 30; ++i)
            {
                // x座標
                float tmpX = (float)i / 30.0f;
                // Vertex i sits at angle 2π·i/30, one every 12 degrees; i = 0 gives (x + radius,
                // y) and i = 15 gives (x - radius, y).
                double finalX = Math.Cos(2 * Math.PI * tmpX) * tmpR;
                // y座標
                float tmpY = (float)i / 30.0f;
                double finalY = Math.Sin(2 * Math.PI * tmpY) * tmpR;
                // i番目の頂点を作る
                GL.Vertex2(finalX + x, finalY + y);
            }
            GL.End();
        }

        // 画面座標をモデル座標に変換する
        public Point ModelPosFromScreenPos(int x, int y)
        {
            Point pos = new Point(x, y);
            // Inverts the projection by subtracting the centering offset and then dividing by
            // scale, truncating toward zero. Example: offset_x 100 and scale 0.5 turn screen x 300
            // into (300 - 100) / 0.5 = 400; points in the left margin come out negative.
            pos.X = (int)((pos.X - offset_x) / scale);
            pos.Y = (int)((pos.Y - offset_y) / scale);
            return pos;
        }

        // モデル座標を画面座標に変換する
        public Point ModelPosToScreenPos(Point pos)
        {
            // Inverse of ModelPosFromScreenPos: model x 400 at scale 0.5 and offset_x 100 gives
            // 400 * 0.5 + 100 = 300; truncation can make a round trip differ by one.
            pos.X = (int)(pos.X * scale + offset_x);
            pos.Y = (int)(pos.Y * scale + offset_y);
            return pos;
        }

        // 矢印を描画する
        public void DrawArrow(Point start, Point end, int capWidth, int capHeight, Color color, Color edge)
        {
            // 矢印の長さを計算する
            var length = Math.Sqrt(Math.Pow(start.X - end.X, 2) + Math.Pow(start.Y - end.Y, 2));
            // The arrow is built along +y from the origin with tip p0 at the full length; p1 is
            // the barb tip, p2 where the barb meets the shaft and p3 the shaft's base, and the
            // other side mirrors them by negating x. Example: capWidth 10 puts the barbs 9 units
            // either side of the axis and makes the shaft 4 units wide.
            var arrow_p0 = new OpenTK.Vector2(0, (float)length);
            var arrow_p1 = new OpenTK.Vector2(-capWidth*0.9f, arrow_p0.Y - capHeight);
            var arrow_p2 = new OpenTK.Vector2(-capWidth*0.3f, arrow_p0.Y - capHeight*0.9f);
            var arrow_p3 = new OpenTK.Vector2(-capWidth*0.2f, 0);

            GL.MatrixMode(MatrixMode.Modelview);
            // Translate and rotate are applied on top of the current modelview, so start and end
            // are model coordinates and the board scale still applies.
            GL.PushMatrix();

            // 回転を考慮する
            var rotate_deg = (float)(Math.Atan2(-(end.X - start.X), end.Y - start.Y) * 180 / Math.PI);
            // Rotating by atan2(-dx, dy) turns +y toward end; example: end 10 units right of start
            // gives atan2(-10, 0) = -90 degrees, which turns (0, L) into (L, 0). Translating first
            // in call order makes the rotation happen about start.
            GL.Translate(start.X, start.Y, 0);
            GL.Rotate(rotate_deg, 0.0f, 0.0f, 1.0f);

            // 塗りつぶしの描画
            GL.Begin(PrimitiveType.Polygon);
            GL.Color4(color);
            GL.Vertex2(arrow_p0);
            GL.Vertex2(arrow_p1);
            GL.Vertex2(arrow_p2);
            GL.Vertex2(arrow_p3);
            GL.Vertex2(-arrow_p3.X, arrow_p3.Y);
            GL.Vertex2(-arrow_p2.X, arrow_p2.Y);
            GL.Vertex2(-arrow_p1.X, arrow_p1.Y);
            GL.Vertex2(arrow_p0);
            GL.End();

            // 線の描画
            if (edge != Color.Transparent)
            {
                // Reached only when edge is not Color.Transparent; the outline traces the same
                // eight vertices as the fill.
                GL.Begin(PrimitiveType.LineLoop);
                GL.Color4(edge);
                GL.Vertex2(arrow_p0);
                GL.Vertex2(arrow_p1);
                GL.Vertex2(arrow_p2);
                GL.Vertex2(arrow_p3);
                GL.Vertex2(-arrow_p3.X, arrow_p3.Y);
                GL.Vertex2(-arrow_p2.X, arrow_p2.Y);
                GL.Vertex2(-arrow_p1.X, arrow_p1.Y);
                GL.Vertex2(arrow_p0);
                GL.End();
            }
            GL.PopMatrix();
        }

        // 矢印を描画する
        public void DrawArrow(Point start, Point end, int width, Color color)
        {
            // 矢印の長さを計算する
            var length = Math.Sqrt(Math.Pow(start.X - end.X, 2) + Math.Pow(start.Y - end.Y, 2));
            // The head grows with the shaft width: width 2 gives capWidth 8 and capHeight 10, a
            // triangle 16 units across and 10 long at the end.
            var capWidth = width * 2 + 4;
            var capHeight = width * 3 + 4;
            var arrow_p0 = new OpenTK.Vector2(0, (float)length);
            var arrow_p1 = new OpenTK.Vector2(-capWidth, arrow_p0.Y - capHeight);
            var arrow_p2 = new OpenTK.Vector2(capWidth, arrow_p0.Y - capHeight);

            GL.MatrixMode(MatrixMode.Modelview);
            GL.PushMatrix();

            // 回転を考慮する
            var rotate_deg = (float)(Math.Atan2(-(end.X - start.X), end.Y - start.Y) * 180 / Math.PI);
            GL.Translate(start.X, start.Y, 0);
            GL.Rotate(rotate_deg, 0.0f, 0.0f, 1.0f);

            // 塗りつぶしの描画
            GL.Begin(PrimitiveType.Polygon);
            GL.Color4(color);
            GL.Vertex2(arrow_p0);
            GL.Vertex2(arrow_p1);
            GL.Vertex2(arrow_p2);
            GL.Vertex2(arrow_p0);
            GL.End();

            // The current line width is saved and restored after the shaft, unlike DrawLine and
            // DrawRectanble.
            var old_width = GL.GetFloat(GetPName.LineWidth);

            // 線の描画
            GL.LineWidth(width);
            // The shaft runs from the base of the head back to start, so it stops where the
            // triangle begins.
            arrow_p0.Y -= capHeight;
            GL.Begin(PrimitiveType.Lines);
            GL.Color4(color);
            GL.Vertex2(arrow_p0);
            GL.Vertex2(0, 0);
            GL.End();

            GL.LineWidth(old_width);
            GL.PopMatrix();
        }
    }
}
