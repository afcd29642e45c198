/*
 * Describes arrows drawn between two squares: each IArrowData gives endpoints, width, fill and
 * edge colours, line or path style and labels. An adapter exposes them and raises a change event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ShogiBoard
{
  public enum ArrowType
  {
    Line,
    Path,
  }

  public interface IArrowData
  {
    int From { get; }
    int To { get; }
    int Width { get; }
    Color Color { get; }
    Color EdgeColor { get; }
    ArrowType ArrowType { get; }
    string FromLabel { get; }
    string ToLabel { get; }
  }

  public interface IArrowAdapter
  {
    int Count { get; }

    object GetItem(int no);

    IEnumerable<IArrowData> ArrowData { get; }

    void NotifyDataSetChanged();

    event EventHandler<EventArgs> DataSetChangeHandler;
  }
  
}
