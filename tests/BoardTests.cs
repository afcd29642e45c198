/*
 * Drives ShogiBoardControl and ControlPanel inside a shown Form and checks what they hold
 * afterwards. Host gives each control a form whose client area equals the board's model size, so
 * test coordinates need no scaling. The board's state is read from its private position field by
 * reflection. Notation steps are awaited through AnimationEnd while the message loop is pumped.
 * The piece-stand test uses BoardCoord alone, without any control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ShogiBoard.Controls;
using ShogiLib;
using Xunit;

namespace ShogiExplorer.Tests
{
    /// <summary>
    /// ShogiBoardControls' board and control panel, used as the program's forms use them. The board needs an X display
    /// with GLX (xvfb-run).
    /// </summary>
    public class BoardTests
    {
        // square = rank * 9 + file index, the 9-file at index 0
        const int SQ77 = 6 * 9 + 2;
        /// <summary>
        /// Worked out: 7七 has rank index 6 and file index 9 - 7 = 2, so SQ77 = 56; 7六 gives 5 * 9 +
        /// 2 = 47 and 5五 gives 4 * 9 + 4 = 40.
        /// </summary>
        const int SQ76 = 5 * 9 + 2;
        const int SQ55 = 4 * 9 + 4;

        /// <summary>
        /// Raises the mouse events a press and release give.
        /// </summary>
        class ClickBoard : ShogiBoardControl
        {
            /// <summary>
            /// A click is a drag that ends where it began, so both go through the same pair of
            /// events.
            /// </summary>
            public void ClickAt(int x, int y)
            {
                Drag(x, y, x, y);
            }

            public void Drag(int x, int y, int toX, int toY)
            {
                // The press goes to the start point and the click to the end point. No OnMouseUp
                // is raised, so a drag here is only this down-then-click pair.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, toX, toY, 0));
            }
        }

        /// <summary>
        /// Docks the control to fill a new form, shows it and handles pending messages once before
        /// returning. Callers dispose the form with using.
        /// </summary>
        static Form Host(Control control)
        {
            // 766 x 656 is the board's model size, so screen and model points are the same.
            var form = new Form { ClientSize = new Size(766, 656), ShowInTaskbar = false };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Asserts see the position the board holds rather than the notation's. If the field is
        /// renamed, GetField returns null and the call throws.
        /// </summary>
        static SPosition Shown(ShogiBoardControl board)
        {
            return (SPosition)typeof(ShogiBoardControl)
                .GetField("position", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(board);
        }

        static void WaitAnimation(ShogiBoardControl board, Action start)
        {
            bool end = false;
            EventHandler<EventArgs> handler = (s, e) => end = true;
            // The handler is added before start runs, so an animation that ends inside start still
            // sets the flag.
            board.AnimationEnd += handler;
            start();
            var limit = DateTime.Now.AddSeconds(10);
            // The handler sets the flag while DoEvents runs; after 10 seconds the loop gives up
            // and the assert below reports it.
            while (!end && DateTime.Now < limit)
            {
                Application.DoEvents();
            }
            // Removed before asserting, so a failed wait does not leave the handler on the board.
            board.AnimationEnd -= handler;
            Assert.True(end, "animation did not end");
        }

        [Fact]
        public void BoardShowsPositionAfterNextAndBack()
        {
            var board = new ShogiBoardControl { BoardMode = ShogiBoardMode.NORMAL, VSync = false };
            using (var form = Host(board))
            {
                var notation = new SNotation();
                Sfen.LoadNotation(notation, "position startpos moves 7g7f 3c3d");
                notation.First();
                board.Notation = notation;
                // Init shows the first position before any step. After that, the notation is moved
                // first and UpdateNotation is then given the event of that step.
                board.UpdateNotation(NotationEventId.Init);

                notation.Next();
                WaitAnimation(board, () => board.UpdateNotation(NotationEventId.Next));
                // After 7g7f the black pawn stands on 7六 (47), 7七 (56) is empty, and the last
                // move's target is 7六.
                Assert.Equal(Piece.BFU, Shown(board).GetPiece(SQ76));
                Assert.Equal(Piece.NO_PIECE, Shown(board).GetPiece(SQ77));
                Assert.Equal(SQ76, Shown(board).MoveLast.ToSquare);

                notation.Prev(1);
                WaitAnimation(board, () => board.UpdateNotation(NotationEventId.Undo));
                Assert.Equal(Piece.BFU, Shown(board).GetPiece(SQ77));
                Assert.Equal(Piece.NO_PIECE, Shown(board).GetPiece(SQ76));
            }
        }

        [Fact]
        public void EditModePlacesPieceFromBox()
        {
            // In EDIT mode the asserts read notation.Position directly, not the board's private
            // field.
            var board = new ClickBoard { BoardMode = ShogiBoardMode.EDIT, VSync = false };
            using (var form = Host(board))
            {
                var notation = new SNotation();
                Sfen.LoadPosition(notation, "4k4/9/9/9/9/9/9/9/4K4 b");
                board.Notation = notation;

                // the pawn cell of the piece box (two columns, king first), then square 5e
                int boxX = 38 + 10, boxY = 476 + 3 * 41 + 10, x55 = 104 + 4 * 62 + 31, y55 = 22 + 4 * 68 + 34;
                // These work out to (48, 609) for the box cell and (383, 328) for 5e. The first
                // click picks the pawn and the second puts it down.
                board.ClickAt(boxX, boxY);
                board.ClickAt(x55, y55);

                Assert.Equal(Piece.BFU, notation.Position.GetPiece(SQ55));

                // dragged into the box and back onto the square that drag started from
                board.Drag(x55, y55, boxX, boxY);
                Assert.Equal(Piece.NO_PIECE, notation.Position.GetPiece(SQ55));
                board.Drag(boxX, boxY, x55, y55);
                Assert.Equal(Piece.BFU, notation.Position.GetPiece(SQ55));
            }
        }

        [Fact]
        public void StandCellsMatchTheirHitTests()
        {
            foreach (bool reverse in new[] { false, true })
            {
                var coord = new BoardCoord { Reverse = reverse };
                foreach (PlayerColor color in new[] { PlayerColor.Black, PlayerColor.White })
                {
                    // Black's stand is on the right unless the board is reversed. Black unreversed
                    // and White reversed use the right hit test; the other two cases use the left.
                    bool right = (color == PlayerColor.Black) != reverse;
                    for (PieceType pt = PieceType.FU; pt < PieceType.OU; pt++)
                    {
                        Point p = coord.GetStandPos(pt.MakePiece(color));
                        // The hit test is probed half a square right and down from the point
                        // GetStandPos returns, and must still name the same piece type.
                        p.Offset(coord.SquareSize.Width / 2, coord.SquareSize.Height / 2);
                        Assert.Equal(pt, right ? coord.GetPieceFromPieceStandRight(p.X, p.Y)
                                               : coord.GetPieceFromPieceStandLeft(p.X, p.Y));
                    }
                }
            }
        }

        [Fact]
        public void ControlPanelRaisesCommandOfButtonClicked()
        {
            var panel = new ControlPanel();
            var commands = new List<ControlPanelCommand>();
            panel.ControlEvent += (s, e) => commands.Add(e.Command);
            using (var form = Host(panel))
            {
                // Each button is looked up by its Name in the panel's own Controls; a renamed one
                // gives null and the call fails.
                string[] names = { "firstButton", "rewindButton", "prevButton", "nextButton",
                                   "forwardButton", "lastButton", "reverseButton", "playButton" };
                foreach (var name in names)
                {
                    ((Button)panel.Controls[name]).PerformClick();
                }
            }
            // One command per click, in click order; this is checked after the form is disposed.
            Assert.Equal(new[] { ControlPanelCommand.First, ControlPanelCommand.Rewind, ControlPanelCommand.Prev,
                                 ControlPanelCommand.Next, ControlPanelCommand.Forward, ControlPanelCommand.Last,
                                 ControlPanelCommand.Reverse, ControlPanelCommand.Play }, commands.ToArray());
        }
    }
}
