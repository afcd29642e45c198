/*
 * Holds the bitmaps and pre-rendered text images a board control draws with: board, piece stand,
 * piece sheet, optional background, coordinate numerals, and move-number and arrow-label glyphs.
 * Images load from built-in resources or from caller bitmaps, and each setter disposes or reloads
 * what it replaces. SetCoordFont renders rank and file numerals at two font sizes through the
 * owner control's Graphics and pairs them per numeral. It must therefore run, directly or through
 * LoadDefaultImages, before GetRankImages or GetFileImages. MakeNumberImage and
 * UpdateArrowFontSize rebuild their glyph sets only when a scale changes the clamped font size,
 * and Dispose releases the held images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ShogiLib;

namespace ShogiBoard.Controls
{
  /// <summary>
  /// 将棋盤の描画に必要なリソース
  /// </summary>
  public class ShogiBoardResources : IDisposable
  {
    /// <summary>
    /// Index i holds the numeral i, matching KanSuji, so rank and file glyph lists are indexed by
    /// the same number.
    /// </summary>
    private static readonly string[] ArabiaSuji = new[] { "０", "１", "２", "３", "４", "５", "６", "７", "８", "９", };
    private static readonly string[] KanSuji = new[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", };

    public const float DefaultFontSize = 13f;
    public const float DefaultFontSmallSize = 9f;

    private BoardImage boardImage;
    private BoardImage pieceStandImage;
    private PieceImages pieceImage;
    /// <summary>
    /// Null when no background is set; SetBackgroundImage with null clears it.
    /// </summary>
    private BoardImage backgroundImage;
    
    private StringImages rankImage;
    private StringImages fileImage;

    /// <summary>
    /// Same numerals as rankImage and fileImage, rendered at the small font size.
    /// </summary>
    private StringImages rankImage2;
    private StringImages fileImage2;

    /// <summary>
    /// Created lazily by MakeNumberImage, so it is null until that first call.
    /// </summary>
    private StringImages2 numberImage;

    private StringImages otherImage;

    /// <summary>
    /// Per numeral index, a two-item list with the full-size glyph first and the small glyph
    /// second; empty until SetCoordFont runs.
    /// </summary>
    private List<List<BoardImage>> rankImages = new List<List<BoardImage>>();
    private List<List<BoardImage>> fileImages = new List<List<BoardImage>>();

    public StringImages2 ArrowNumberImage { get; } = new StringImages2();

    /// <summary>
    /// Supplies the default font name and the Graphics used to render coordinate text.
    /// </summary>
    private Control owner;
    public ShogiBoardResources(Control control)
    {
      owner = control;
    }

    public BoardImage Board
    {
      get
      {
        return boardImage;
      }
    }
    
    public BoardImage PieceStandImage
    {
      get { return pieceStandImage; }
    }

    public PieceImages PieceIamge
    {
      get { return pieceImage; }
    }

    public BoardImage BackgroundImage { get { return backgroundImage; } }

    public StringImages RankImage
    {
      get
      {
        return rankImage;
      }
    }

    public StringImages FileImage
    {
      get
      {
        return fileImage;
      }
    }

    public StringImages2 NumberImage
    {
      get
      {
        return numberImage;
      }
    }

    public StringImages OtherImage
    {
      get
      {
        return otherImage;
      }
    }
    
    /// <summary>
    /// Loads the built-in board, stand and piece sheets, then renders coordinates in the owner's
    /// font at the default sizes.
    /// </summary>
    public void LoadDefaultImages()
    {
      this.boardImage = new BoardImage();
      this.boardImage.LoadImage(Properties.Resources.japanese_chess_bg);

      this.pieceStandImage = new BoardImage();
      this.pieceStandImage.LoadImage(Properties.Resources.komadai2);
      
      this.pieceImage = new PieceImages();
      this.pieceImage.LoadImage(Properties.Resources.koma1);

      SetCoordFont(owner.Font.Name, DefaultFontSize, DefaultFontSmallSize, Color.Black);
    }

    /// <summary>
    /// A null bitmap falls back to the built-in board image; an existing BoardImage is reloaded in
    /// place rather than replaced.
    /// </summary>
    public void SetBoardImage(Bitmap bitmap)
    {
      if (bitmap == null)
        bitmap = Properties.Resources.japanese_chess_bg;

      if (this.boardImage == null)
        this.boardImage = new BoardImage();
      boardImage.LoadImage(bitmap);
    }

    public void SetPieceStandImage(Bitmap bitmap)
    {
      if (bitmap == null)
        bitmap = Properties.Resources.komadai2;
      if (this.pieceStandImage == null)
        this.pieceStandImage = new BoardImage();
      pieceStandImage.LoadImage(bitmap);
    }

    /// <summary>
    /// Unlike the board and stand setters, the old piece sheet is disposed and a new PieceImages is
    /// built, so images taken earlier from PieceIamge or GetPieceImage belong to the disposed
    /// instance.
    /// </summary>
    public void SetPieceImage(Bitmap bitmap)
    {
      if (bitmap == null)
        bitmap = Properties.Resources.koma1;
      if (pieceImage != null)
        pieceImage.Dispose();
      this.pieceImage = new PieceImages();
      this.pieceImage.LoadImage(bitmap);
    }

    /// <summary>
    /// The old background is released first; a null bitmap then leaves no background, and
    /// BackgroundImage returns null.
    /// </summary>
    public void SetBackgroundImage(Bitmap bitmap)
    {
      if (backgroundImage != null)
      {
        backgroundImage.Dispose();
        backgroundImage = null;
      }
      if (bitmap == null)
        return;

      this.backgroundImage = new BoardImage();
      this.backgroundImage.LoadImage(bitmap);
    }

    /// <summary>
    /// Disposes and recreates all five StringImages so repeated calls start from empty glyph sets.
    /// </summary>
    public void SetCoordFont(string name, float size, float sizeSmall, Color color)
    {
      if (this.rankImage != null)
        this.rankImage.Dispose();
      if (this.fileImage != null)
        this.fileImage.Dispose();
      if (this.rankImage2 != null)
        this.rankImage2.Dispose();
      if (this.fileImage2 != null)
        this.fileImage2.Dispose();
      if (this.otherImage != null)
        this.otherImage.Dispose();

      this.rankImage = new StringImages();
      this.fileImage = new StringImages();
      this.rankImage2 = new StringImages();
      this.fileImage2 = new StringImages();
      this.otherImage = new StringImages();

      using (var brush = new SolidBrush(color))
      using (var g = owner.CreateGraphics())
      {
        // Scales point sizes so text keeps the same pixel size at any DPI: at 120 DPI the ratio is
        // 0.8 and the 13-point default becomes 10.4 points.
        float ratio = 96f / g.DpiX;

        using (var font = new Font(name, ratio * size))
        {
          foreach (var kan in KanSuji)
            this.rankImage.AddImage(g, font, kan, brush);
          foreach (var ara in ArabiaSuji)
            this.fileImage.AddImage(g, font, ara, brush);
        }

        using (var font = new Font(name, ratio * sizeSmall))
        {
          foreach (var kan in KanSuji)
            this.rankImage2.AddImage(g, font, kan, brush);
          foreach (var ara in ArabiaSuji)
            this.fileImage2.AddImage(g, font, ara, brush);
        }

        // The piece box caption is drawn at the full size and is the only entry in otherImage.
        using (var font = new Font(name, ratio * size))
        {
          this.otherImage.AddImage(g, font, Properties.Resources.pieceBox_Text, brush);
        }
      }

      // Rebuilt after rendering so the pairs reference the new glyphs rather than the disposed
      // ones.
      rankImages.Clear();
      for (int i = 0; i < this.rankImage.Images.Count; i++)
      {
        var l = new List<BoardImage>();
        rankImages.Add(l);
        l.Add(this.rankImage.Images[i]);
        l.Add(this.rankImage2.Images[i]);
      }
      fileImages.Clear();
      // Bounded by the rank count; both numeral arrays have ten entries, so the file sets are the
      // same length.
      for (int i = 0; i < this.rankImage.Images.Count; i++)
      {
        var l = new List<BoardImage>();
        fileImages.Add(l);
        l.Add(this.fileImage.Images[i]);
        l.Add(this.fileImage2.Images[i]);
      }
    }

    /// <summary>
    /// Returns the full and small glyph of numeral no; no must lie within the ten entries built by
    /// SetCoordFont, or the list indexer throws.
    /// </summary>
    public IReadOnlyList<BoardImage> GetRankImages(int no)
    {
      return rankImages[no];
    }

    public IReadOnlyList<BoardImage> GetFileImages(int no)
    {
      return fileImages[no];
    }

    /// <summary>
    /// Looks up the slot in the piece sheet that ImageFromPiece computes for this piece and
    /// orientation.
    /// </summary>
    public BoardImage GetPieceImage(ShogiLib.Piece piece, bool reverse)
    {
      int index = ImageFromPiece(piece, reverse);
      return this.pieceImage.Images[index];
    }

    /// <summary>
    /// Computes a zero-based sheet index from the piece's enum value: a Dragon is shifted 8
    /// further, and reversing moves 16 forward for a piece without FlipBit or 16 back for one with
    /// it. A piece of value n maps to n - 1, or to n + 15 when reversed without FlipBit.
    /// </summary>
    public int ImageFromPiece(ShogiLib.Piece piece, bool reverse)
    {
      int index = (int)piece;
      if (piece == Piece.Dragon)
        index += 8;
      if (reverse)
      {
        if (!piece.HasFlag(Piece.FlipBit))
          index += 16;
        else
          index -= 16;
      }
      return index - 1;
    }

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Releases each image holder and nulls its field, so a later call skips what was already
    /// released.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.boardImage != null)
        {
          this.boardImage.Dispose();
          this.boardImage = null;
        }
        if (this.pieceStandImage != null)
        {
          this.pieceStandImage.Dispose();
          this.pieceStandImage = null;
        }
        if (this.pieceImage != null)
        {
          this.pieceImage.Dispose();
          this.pieceImage = null;
        }
        if (this.backgroundImage != null)
        {
          this.backgroundImage.Dispose();
          this.backgroundImage = null;
        }
        if (this.rankImage != null)
        {
          this.rankImage.Dispose();
          this.rankImage = null;
        }
        if (this.fileImage != null)
        {
          this.fileImage.Dispose();
          this.fileImage = null;
        }
        if (this.rankImage2 != null)
        {
          this.rankImage2.Dispose();
          this.rankImage2 = null;
        }
        if (this.fileImage2 != null)
        {
          this.fileImage2.Dispose();
          this.fileImage2 = null;
        }
        if (this.otherImage != null)
        {
          this.otherImage.Dispose();
          this.otherImage = null;
        }
        if (this.numberImage != null)
        {
          this.numberImage.Dispose();
          this.numberImage = null;
        }
        if (this.ArrowNumberImage != null)
        {
          this.ArrowNumberImage.Dispose();
        }
      }
    }

    /// <summary>
    /// Base point size for move-number glyphs; numberFontSize starts at 0, below the clamp minimum,
    /// so the first MakeNumberImage call always builds.
    /// </summary>
    const float numberFontDefaultSize = 20.0f;
    int numberFontSize;

    /// <summary>
    /// Scales the 20-point base, truncates and clamps to 9..20: scale 0.3 gives 6, raised to 9, and
    /// scale 1.5 gives 30, capped at 20. An unchanged size skips the rebuild unless force is set,
    /// for example to apply a new colour.
    /// </summary>
    public void MakeNumberImage(Font orgfont, float scale, Color color, Color edgeColor, bool force = false)
    {
      var newsize = (int)(numberFontDefaultSize * scale);
      newsize = newsize.Clamp(9, 20);
      if (newsize == numberFontSize && !force)
        return;

      numberFontSize = newsize;
      if (numberImage == null)
        numberImage = new StringImages2();

      numberImage.Clear();
      // The brush and font are handed to numberImage and are not disposed here.
      var brush = new SolidBrush(color);
      var font = new Font(orgfont.FontFamily, newsize, orgfont.Style);
      numberImage.SetFont(font, brush, edgeColor);
    }

    const float arrowFontDefaultSize = 14.0f;
    float arrowFontSize;
    
    /// <summary>
    /// Follows MakeNumberImage but keeps a fractional size from a 14-point base clamped to 6..16:
    /// scale 0.5 gives 7, scale 2 gives 28, capped at 16. arrowFontSize starts at 0, so the first
    /// call always builds.
    /// </summary>
    public void UpdateArrowFontSize(Font orgfont, float scale, Color color, Color edgeColor, bool force = false)
    {
      var newsize = (arrowFontDefaultSize * scale);
      newsize = newsize.Clamp(6.0f, 16.0f);
      if (newsize == arrowFontSize && !force)
        return;

      arrowFontSize = newsize;
      
      ArrowNumberImage.Clear();
      var brush = new SolidBrush(color);
      var font = new Font(orgfont.FontFamily, newsize, orgfont.Style);
      ArrowNumberImage.SetFont(font, brush, edgeColor);
    }

  }
}
