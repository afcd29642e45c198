using System.Windows.Forms;

namespace ShogiExplorer
{
    /// <summary>
    /// メニューの操作. Items carry a CmdNo in Tag; the sort and layout items carry an int
    /// (sort keys 0-5 and layouts 0-2 below 100, sort orders 100 and 101).
    /// </summary>
    public static class MenuUtil
    {
        /// <summary>
        /// メニュー項目の下の項目をコマンドの状態で有効・無効にする
        /// </summary>
        public static bool Grayout(ToolStripMenuItem menu, CommandMap commands)
        {
            return Grayout(menu.DropDownItems, commands);
        }

        /// <summary>
        /// コンテキストメニューの項目を有効・無効にする. False (nothing to choose) keeps the menu closed.
        /// </summary>
        public static bool Grayout(ContextMenuStrip menu, CommandMap commands)
        {
            return Grayout(menu.Items, commands);
        }

        private static bool Grayout(ToolStripItemCollection items, CommandMap commands)
        {
            bool any = false;
            foreach (ToolStripItem item in items)
            {
                if (item.Tag is CmdNo)
                {
                    item.Enabled = commands.IsEnable((CmdNo)item.Tag);
                }
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null && menuItem.HasDropDownItems)
                {
                    Grayout(menuItem, commands);
                }
                any |= item.Enabled && !(item is ToolStripSeparator);
            }
            return any;
        }

        public static void Execute(CommandMap commands, ToolStripMenuItem item)
        {
            if (item.Tag is CmdNo)
            {
                commands.Execute((CmdNo)item.Tag);
            }
        }

        public static void Execute(CommandMap commands, CmdNo no)
        {
            commands.Execute(no);
        }

        /// <summary>
        /// Tag が 100 未満の項目のうち value のものだけチェックする
        /// </summary>
        public static void RadioCheck(ToolStripItemCollection items, int value)
        {
            Check(items, value, false);
        }

        /// <summary>
        /// Tag が 100 以上の項目のうち value のものだけチェックする
        /// </summary>
        public static void MultiCheck(ToolStripItemCollection items, int value)
        {
            Check(items, value, true);
        }

        private static void Check(ToolStripItemCollection items, int value, bool order)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null && menuItem.Tag is int && ((int)menuItem.Tag >= (int)Setting.KifuSort.AscendingOrder) == order)
                {
                    menuItem.Checked = (int)menuItem.Tag == value;
                }
            }
        }
    }
}
