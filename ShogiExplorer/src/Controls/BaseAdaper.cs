using System;
using System.Windows.Forms;

namespace ShogiExplorer.Controls
{
    /// <summary>
    /// アダプター基本クラス
    /// </summary>
    public abstract class BaseAdaper : IAdapter
    {
        /// <summary>
        /// 要素数を取得する
        /// </summary>
        public virtual int Count => 0;

        /// <summary>
        /// データセットが、 変更されたことの通知のイベント
        /// </summary>
        public event EventHandler<EventArgs> DataSetChangeHandler;

        /// <summary>
        /// データセットが、 更新されたことの通知のイベント
        /// </summary>
        public event EventHandler<EventArgs> DataSetUpdateHandler;

        /// <summary>
        /// 指定位置に関連付けられているデータを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <returns>データ</returns>
        public virtual object GetItem(int position) { return null; }

        /// <summary>
        /// 指定位置に関連付けられているデータ Idを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <returns>データid</returns>
        public virtual int GetItemId(int position) { return position; }

        /// <summary>
        /// 指定位置に関連付けられているデータは(項目が挿入できる場合には)有効かを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <returns>有効かどうか</returns>
        public virtual bool IsEnabled(int position) { return true; }

        /// <summary>
        /// 指定位置に関連付けられているデータに対応するコントロールを取得する
        /// </summary>
        /// <param name="position">位置</param>
        /// <param name="convertControl">空きコントロール</param>
        /// <returns>コントロール</returns>
        public virtual Control GetControl(int position, Control convertControl) { return null; }

        /// <summary>
        /// データセットが、 変更されたことの通知
        /// </summary>
        public void NotifyDataSetChanged()
        {
            // Both notifiers can only be called through this class and are no-ops when nobody has
            // subscribed, so notifying an adapter that is not yet attached to a view is harmless.
            if (DataSetChangeHandler != null)
                DataSetChangeHandler(this, new EventArgs());
        }

        /// <summary>
        /// データセットが、 更新されたことの通知
        /// </summary>
        public void NotifyDataSetUpdate()
        {
            // Change and update are separate events, letting a view tell them apart; raising one
            // never raises the other.
            if (DataSetUpdateHandler != null)
                DataSetUpdateHandler(this, new EventArgs());
        }
    }
}
