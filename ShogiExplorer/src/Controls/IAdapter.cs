using System;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// アダプター・インターフェース
    /// </summary>
    public interface IAdapter
    {
        /// <summary>
        /// 要素数
        /// </summary>
        int Count { get; }

        /// <summary>
        /// データセットが、 変更されたことの通知のイベント
        /// </summary>
        event EventHandler<EventArgs> DataSetChangeHandler;

        /// <summary>
        /// データセットが、 更新されたことの通知のイベント
        /// </summary>
        event EventHandler<EventArgs> DataSetUpdateHandler;

        /// <summary>
        /// 指定位置に関連付けられているデータを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <returns>データ</returns>
        object GetItem(int position);

        /// <summary>
        /// 指定位置に関連付けられているデータ Idを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <returns>データid</returns>
        int GetItemId(int position);

        /// <summary>
        /// 指定位置に関連付けられているデータは(項目が挿入できる場合には)有効かを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <returns>有効かどうか</returns>
        bool IsEnabled(int position);

        /// <summary>
        /// 指定位置に関連付けられているデータに対応するコントロールを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <param name="convertControl">空きコントロール</param>
        /// <returns>コントロール</returns>
        Control GetControl(int position, Control convertControl);

        /// <summary>
        /// データセットが、 変更されたことの通知
        /// </summary>
        void NotifyDataSetChanged();

        /// <summary>
        /// データセットが、 更新されたことの通知
        /// </summary>
        void NotifyDataSetUpdate();
    }
}
