/*
 * Connects the main form to two managers: FileManage for folders, database listing and add, remove
 * and export, and NotationMng for the loaded game and its playback. Events from both managers are
 * translated into view notifications. Background jobs report progress, where 100 means finished.
 * User commands go to the managers first and then update the view. Most commands catch every
 * exception and pass its message to view.NotifyError instead of letting it escape. Initialize must
 * run before the commands are used, and Destory shuts the managers down and saves the settings.
 */
using System;
using System.Collections.Generic;

using ShogiLib;
using ShogiExplorer.Domain;
using ShogiExplorer.Domain.FileMng;
using ShogiExplorer.Setting;

namespace ShogiExplorer.Presenters
{
	/// <summary>
	///     メイン画面用プレゼンター
	/// </summary>
	public class MainPresenter : PresenterBase<IMainForm>, IDataAccessPresenter
	{
		/// <summary>
		///     コンストラクタ
		/// </summary>
		/// <param name="view">メイン画面</param>
		public MainPresenter(IMainForm view) : base(view)
		{
		    // Field initializers run before the constructor body, so notaitonMng already exists
		    // when these handlers are attached.
		    notaitonMng.NotationEvent += new EventHandler<NotationEventArgs>(this.NotaitonMng_NotationEvent);
		    notaitonMng.PlayStateChanged += new EventHandler<System.EventArgs>(this.NotaitonMng_PlayStateChanged);
		}

		/// <summary>
		///		ファイルの操作オブジェクト
		/// </summary>
		private FileManage fileMng = new FileManage();
		/// <summary>
		///     ファイルの操作オブジェクトプロパティ
		/// </summary>
		public IFileMngReadonly FileMange
		{
			// The mutable FileManage is exposed only through the read-only interface.
			get { return this.fileMng; }
		}

		/// <summary>
		///     棋譜操作オブジェクト
		/// </summary>
		private NotationMng notaitonMng = new NotationMng();
		/// <summary>
		///     棋譜プロパティ
		/// </summary>
		public SNotation Notation
		{
		    get { return this.notaitonMng.Notation; }
		}

		/// <summary>
		///     棋譜再生プロパティ
		/// </summary>
		public bool Play
		{
		    get { return this.notaitonMng.Play; }
		}

		/// <summary>
		/// Settings.Load must run first, because the last step reads UseCache from the loaded
		/// settings.
		/// </summary>
		public override void Initialize()
		{
			// 設定のロード
			Settings.Load();

			// The manager is initialized before these handlers are attached, so anything it raises
			// during Initialize does not reach this presenter.
			this.fileMng.Initialize();
			this.fileMng.UpdateKifuList += new EventHandler<KifuBaseSelectEventArgs>(this.FileMng_UpdateKifuList);
			this.fileMng.AddCallback += new EventHandler<KifuBaseEventArgs>(this.FileMng_AddCallback);
			this.fileMng.RemoveCallback += new EventHandler<KifuBaseEventArgs>(this.FileMng_RemoveCallback);
			this.fileMng.ExportCallback += new EventHandler<KifuBaseEventArgs>(this.FileMng_ExportCallback);
			this.fileMng.UpdateFileInfo += new EventHandler<EventArgs>(this.FileMng_UpdateFileInfo);
			// 設定のプロパティを反映
			fileMng.UseCache = Settings.AppSettings.UseCache;
		}

		public override void Resume()
		{
		}

		public override void Pause()
		{
		}

		/// <summary>
		/// The settings are saved last, after both managers have been shut down.
		/// </summary>
		public override void Destory()
		{
			this.fileMng.Destory();
			this.notaitonMng.Dispose();

			// 設定のセーブ
			Settings.Save();
		}

		/// <summary>
		///     読み込んだファイルの更新イベント
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">イベントパラメータ</param>
		private void FileMng_UpdateKifuList(object sender, KifuBaseSelectEventArgs e)
		{
			this.view.UpdateKifuList(e.Progress);
		}

		/// <summary>
		///     棋譜の追加処理の時のイベントハンドラ
		/// </summary>
		/// <param name="sender">イベントコール元</param>
		/// <param name="e">イベントパラメータ</param>
		private void FileMng_AddCallback(object sender, KifuBaseEventArgs e)
		{
			// A progress of 100 is the completion signal: the file info and list are refreshed and
			// the end is reported with the counts. Any other value only updates the progress
			// display.
			if (e.Progress == 100)
			{
				// 処理終了
				this.view.UpdateFileInfo();
				this.view.NotifyChangeData();
				this.view.NotifyProcessingEnd(MainFormProcessingType.Add, e.Now, e.Total);
			}
			else
			{
				// 処理中
				this.view.NotifyProcessing(e.Progress, e.Now, e.Total);
			}
		}

		/// <summary>
		///     棋譜の削除処理の時のイベントハンドラ
		/// </summary>
		/// <param name="sender">イベントコール元</param>
		/// <param name="e">イベントパラメータ</param>
		private void FileMng_RemoveCallback(object sender, KifuBaseEventArgs e)
		{
			if (e.Progress == 100)
			{
				// 処理終了
				this.view.UpdateFileInfo();
				this.view.NotifyChangeData();
				this.view.NotifyProcessingEnd(MainFormProcessingType.Remove, e.Now, e.Total);
			}
			else
			{
				// 処理中
				this.view.NotifyProcessing(e.Progress, e.Now, e.Total);
			}
		}

		/// <summary>
		///     棋譜のエクスポートの時のイベントハンドラ
		/// </summary>
		/// <param name="sender">イベントコール元</param>
		/// <param name="e">イベントパラメータ</param>
		private void FileMng_ExportCallback(object sender, KifuBaseEventArgs e)
		{
			// Unlike add and remove, the end of an export only reports completion. The file info
			// and kifu list are not refreshed.
			if (e.Progress == 100)
			{
				// 処理終了
				this.view.NotifyProcessingEnd(MainFormProcessingType.Export, e.Now, e.Total);
			}
			else
			{
				// 処理中
				this.view.NotifyProcessing(e.Progress, e.Now, e.Total);
			}
		}

		/// <summary>
		///     ファイル情報更新イベント
		/// </summary>
		/// <param name="sender">送信元オブジェクト</param>
		/// <param name="e">イベントパラメータ</param>
		private void FileMng_UpdateFileInfo(object sender, EventArgs e)
		{
			this.view.UpdateFileInfo();
		}

		/// <summary>
		///     棋譜の変更通知イベント
		/// </summary>
		/// <param name="sender">イベントコール元</param>
		/// <param name="e">イベントパラメータ</param>
		private void NotaitonMng_NotationEvent(object sender, NotationEventArgs e)
		{
			this.view.NotifyUpdateNotation(e.EventId);
		}

		/// <summary>
		///     棋譜再生状態が変わった時のイベント
		/// </summary>
		/// <param name="sender">イベント発生元</param>
		/// <param name="e">イベントパラメータ</param>
		private void NotaitonMng_PlayStateChanged(object sender, EventArgs e)
		{
		    this.view.NotifyPlayStateChanged();
		}

		/// <summary>
		///     設定を反映する
		/// </summary>
		public void UpdateSettings()
		{
			// プロパティの更新
			fileMng.UseCache = Settings.AppSettings.UseCache;
		}

		/// <summary>
		///     子供のフォルダをロードする
		/// </summary>
		/// <param name="node">対象となるフォルダ</param>
		/// <returns>正常終了時はtrue, エラー終了時はfalse</returns>
		public bool LoadSubFolder(IFileSystemItem node)
		{
			return this.fileMng.LoadSubFoler(node);
		}

		/// <summary>
		/// カレントフォルダの変更
		/// </summary>
		/// <param name="node">アイテム</param>
		public void SetCurrent(IFileSystemItem node)
		{
			// カレントと選択されたのが異なる場合
			if (!object.ReferenceEquals(fileMng.CurrentNode, node))
			{
				// カレントを変更
				fileMng.SetCurrent(node);
				// DBファイルの読み込み
				fileMng.KifuBaseOpen();
                // 棋譜を表示
                fileMng.KifuBaseSelectAll();
				// イベント通知
				view.NotifyChangeCurrent();
			}
		}

		/// <summary>
		/// カレントファイルの変更
		/// </summary>
		/// <param name="file">ファイルのアイテム</param>
		public void SetCurrentFile(IFileSystemItem file)
		{
			// The database is reopened and the view notified only when the file manager accepts
			// the new file.
			if (this.fileMng.SetCurrentFile(file))
			{
				// DBファイルの読み込み
				fileMng.KifuBaseOpen();
				fileMng.KifuBaseSelectAll();
				view.NotifyChangeCurrentFile();
			}
		}

		/// <summary>
		/// ファイルマネージャーを上のディレクトリに移動する
		/// </summary>
		public void MoveParentFolder()
		{
			// 親を辿る
			if (fileMng.MoveParentFolder())
			{
				// カレントを変更する必要があるなら
				fileMng.KifuBaseOpen();
				fileMng.KifuBaseSelectAll();
				// イベント通知
				view.NotifyChangeCurrent();
			}
		}

		/// <summary>
		///     指定したフォルダからDBに追加する
		/// </summary>
		/// <param name="path">追加するフォルダ</param>
		public void AddDBFromFolder(string path)
		{
		}

		/// <summary>
		///     選択したフォルダをシェルで開く
		/// </summary>
		/// <param name="obj">ショートカットのオブジェクト</param>
		public void ShowFolder(object obj = null)
		{
			IFileSystemItem item = obj as IFileSystemItem;
			// Anything that is not a folder item, such as null, another type or a file, is
			// replaced by the current folder.
			if (item == null || item.IsFile)
			{
				// 指定がなければカレントフォルダを開く
				item = fileMng.CurrentNode;
			}

			ExternalProgram.ShowExplorer(item ?? fileMng.CurrentNode, fileMng.CurrentPath);
		}

		/// <summary>
		///     選択したフォルダ開けるかどうか
		/// </summary>
		/// <returns>開けるならtrue, 開けないならfalse</returns>
		public bool CanShowExplorer(object obj = null)
		{
			IFileSystemItem item = obj as IFileSystemItem;
			// This uses the same fallback as ShowFolder, so the answer matches what ShowFolder
			// would open.
			if (item == null || item.IsFile)
			{
				item = fileMng.CurrentNode;
			}

			return item.CanShowExploer();
		}

		/// <summary>
		///     外部ソフトを起動する
		/// </summary>
		/// <param name="path">ファイルのパス</param>
		public void ExceExteranlGUI(string path)
		{
			// KifuOpen passes a game's move number in this argument; here -1 is passed instead.
			ExternalProgram.ExceExternalGUI(path, -1);
		}

		/// <summary>
		///     指定アイテムを開くことができるかどうか
		/// </summary>
		/// <param name="item">指定アイテム</param>
		/// <returns>できるならtrue</returns>
		public bool CanOpenFile(IFileSystemItem item)
		{
			// A null item falls back to the current folder.
			if (item == null)
			{
				item = fileMng.CurrentNode;
			}

			return item.CanOpenDatabaseFile();
		}

		/// <summary>
		///     選択したアイテムの元となるオブジェクトのリストを取得する
		/// </summary>
		/// <param name="selected">ファイルリストの選択した場所</param>
		/// <returns>元となるオブジェクトのリスト</returns>
		public object GetFileObject(object selected)
		{
			// 扱えるデータの方が渡ってきたならば実体を返す
			IFileSystemItem item = selected as IFileSystemItem;
			// Any value that is not an IFileSystemItem falls back to the current folder.
			if (item == null)
			{
				// 指定がなければカレントフォルダを開く
				item = fileMng.CurrentNode;
			}

			return item.GetListFormObject();
		}

		/// <summary>
		///     新規に棋譜DBを作成する
		/// </summary>
		/// <param name="param">作成するDBのパラメータ</param>
		/// <returns>成功ならばTrue</returns>
		public bool DatabaseNew(DatabaseNewParam param)
		{
			// The result stays false when any exception is caught; in that case its message has
			// already been shown through NotifyError.
			bool ret = false;

			try
			{
				this.fileMng.DatabaseNew(param);
				ret = true;
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}

			return ret;
		}

		/// <summary>
		///     フォルダ、ファイル群をDBに追加する
		/// </summary>
		/// <param name="files">追加するフォルダ、ファイル群</param>
		public void DatabaseAdd(IList<string> files)
		{
			try
			{
				// Processing start is announced only after the add has been accepted. A refused
				// request, such as a read-only or busy database, shows an error instead, and later
				// progress arrives through FileMng_AddCallback.
				this.fileMng.DatabaseAdd(files);
				this.view.NotifyProcessingStart(MainFormProcessingType.Add);
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}
		}

		/// <summary>
		///     棋譜をDBから削除する
		/// </summary>
		/// <param name="items">削除する棋譜</param>
		public void KifuRemoves(IList<IKifuData> items)
		{
			try
			{
				// As with add, the start is announced only if the removal was accepted, and
				// progress then comes through FileMng_RemoveCallback.
				this.fileMng.DatabaseRemove(items);
				this.view.NotifyProcessingStart(MainFormProcessingType.Remove);
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}
		}

		/// <summary>
		/// バックグラウンド処理をした場合はキャンセルする
		/// </summary>
		public void ProcessCancel()
		{
			this.fileMng.ProcessingCancel();
		}

		/// <summary>
		///	リフレッシュする
		/// </summary>
		public void Refresh()
		{
			this.fileMng.Refresh();
			this.view.NotifyChangeData();
		}

		/// <summary>
		/// アドレスをセットする
		/// </summary>
		/// <param name="addres">アドレス</param>
		public void SetAddress(string addres)
		{
			try
			{
				// If any step throws, the later steps are skipped and NotifyChangeCurrent is not
				// raised; only the error is shown.
				this.fileMng.SetAddress(addres);
				// DBファイルの読み込み
				fileMng.KifuBaseOpen();
                // 棋譜を表示
                fileMng.KifuBaseSelectAll();
				// イベント通知
				view.NotifyChangeCurrent();
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}
		}

		/// <summary>
		///     ショートカットのフォルダをお気に入りに登録する
		/// </summary>
		/// <returns>成功ならtrue、失敗ならfalse</returns>
		public bool FavoriteAdd()
		{
			bool ret = false;
			// This returns the command's own result, or false when it throws.
			FavoriteAdd cmd = new FavoriteAdd(this.fileMng);

			try
			{
				ret = cmd.Execute();
			}
			catch (Exception ex)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(ex.Message));
			}

			return ret;
		}

		/// <summary>
		/// カレントフォルダが登録できるかどうか
		/// </summary>
		/// <returns>登録できるならtrue</returns>
		public bool CanFavoriteAdd()
		{
			// This queries the current node directly, with no fallback or exception handling.
			return fileMng.CurrentNode.CanFavoriteAdd();
		}

		/// <summary>
		///     フォルダをお気に入りから削除する
		/// </summary>
		/// <param name="fitem">削除するフォルダ</param>
		/// <returns>成功ならtrue、失敗ならfalse</returns>
		public bool FavoriteDelete(IFileSystemItem fitem = null)
		{
			bool ret = false;
			FavoriteDelete cmd = new FavoriteDelete(this.fileMng);

			try
			{
				// A null argument means the current folder. NotifyChangeCurrent fires even when
				// Execute returns false, but not when it throws.
				if (fitem == null)
				{
					fitem = this.fileMng.CurrentNode;
				}
				ret = cmd.Execute(fitem);
				view.NotifyChangeCurrent();                
			}
			catch (Exception ex)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(ex.Message));
			}

			return ret;
		}

		/// <summary>
		///     フォルダがお気に入りに登録されているかどうか
		/// </summary>
		/// <param name="item">検索するアイテム</param>
		/// <returns>登録されていたらtrue</returns>
		public bool IsFavorite(IFileSystemItem item)
		{
			// A null argument checks the current folder.
			if (item == null)
			{
				// カレントフォルダで検索
				item = this.fileMng.CurrentNode;
			}

			return fileMng.IsFavorite(item);
		}

		/// <summary>
		///     お気に入りフォルダを移動する
		/// </summary>
		/// <param name="item">移動するアイテム</param>
		/// <param name="index">移動する先のインデックス</param>
		/// <returns>正常終了したらtrue</returns>
		public bool FavoriteMove(IFileSystemItem item, int index)
		{
			bool ret = false;
			FavoriteMove cmd = new FavoriteMove(this.fileMng);

			try
			{
				// This returns false when the move throws, after reporting the error.
				ret = cmd.Execute(item, index);
			}
			catch (Exception ex)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(ex.Message));
			}

			return ret;
		}

		/// <summary>
		///     棋譜をエクスポットする
		/// </summary>
		/// <param name="folder">エクスポート先のフォルダ</param>
		/// <param name="items">エクスポートする棋譜</param>
		public void KifuExports(string folder, IList<IKifuData> items)
		{
			try
			{
				// A folder export is a background job, so its start is announced here and its end
				// comes through FileMng_ExportCallback.
				this.fileMng.DatabaseExport(folder, items);
				this.view.NotifyProcessingStart(MainFormProcessingType.Export);
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}
		}

		/// <summary>
		///     指定した棋譜をエクスポートする
		/// </summary>
		/// <param name="filename">エクスポートするファイル名</param>
		/// <param name="kifudata">エクスポートする棋譜</param>
		public void KifuExports(string filename, IKifuData kifudata)
		{
			try
			{
				// A single-file export announces no processing start, and failures are only
				// reported as errors.
				this.fileMng.DatabaseExport(filename, kifudata);
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}
		}

		/// <summary>
		///     棋譜をロードする
		/// </summary>
		/// <param name="no">ロードする棋譜</param>
		public void LoadNotation(int no)
		{
			// The value -1 resets the notation manager instead of loading. Any other value is used
			// as an index into KifuList, and that entry's UsiNotation, Number and No are passed
			// on.
			if (no == -1)
			{
				// 開放処理と同じ扱い
				this.notaitonMng.Initialize();
				return;
			}
			this.notaitonMng.Load(fileMng.KifuList[no].UsiNotation, fileMng.KifuList[no].Number, fileMng.KifuList[no].No);
		}

		/// <summary>
		///     棋譜の編集を行う
		/// </summary>
		/// <param name="e">棋譜の編集操作</param>
		public void NotationEdit(NotationEditEventArgs e)
		{
			this.notaitonMng.NotationEdit(e);
		}

		/// <summary>
		///     棋譜の再生をスタート、ストップする
		/// </summary>
		public void PlayStartStop()
		{
		    // This toggles playback. Starting uses the PlayInterval setting, which is in
		    // milliseconds with a default of 500.
		    if (this.notaitonMng.Play)
		    {
		        this.notaitonMng.PlayStop();
		        return;
		    }
			this.notaitonMng.PlayStart(Settings.AppSettings.PlayInterval);
		}

		/// <summary>
		///     棋譜を外部ソフトで開く
		/// </summary>
		/// <param name="data">開く棋譜</param>
		public void KifuOpen(IKifuData data)
		{
			try
			{
				// When the game being opened is the one already loaded, its No matches
				// notaitonMng.No. The number of the current move in the loaded notation is then
				// passed instead of the game's stored Number.
				int no = data.Number;
				if (this.notaitonMng.No == data.No)
				{
					// 実際の番号に置き換える
					no = ((MoveDataEx)this.notaitonMng.Notation.MoveCurrent).Number;
				}
				ExternalProgram.ExceExternalGUI(fileMng.GetKifuPath(data), no);
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}
		}

		/// <summary>
		///     棋譜ファイルの内容を取得する
		/// </summary>
		/// <param name="data">取得する棋譜</param>
		public string KifuCopy(IKifuData data)
		{
			// On any error the message is shown and an empty string is returned.
			string ret = string.Empty;
			try
			{
				ret = fileMng.GetKifuFile(data);
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}

			return ret;
		}

		/// <summary>
		///     棋譜ソートを行う
		/// </summary>
		public void Sort()
		{
			fileMng.KifuBaseSort();
			view.NotifyChangeData();
		}

		/// <summary>
		///     棋譜をマークできる状態かどうかを返す
		/// </summary>
		/// <returns>マークできるならtrue</returns>
		public bool CanMark()
		{
			return fileMng.CanMark;
		}

		/// <summary>
		///     棋譜をマークを設定する
		/// </summary>
		/// <param name="data">設定する棋譜</param>
		/// <param name="mark">true：マークする、false：マークを外す</param>
		public void Mark(IKifuData data, bool mark)
		{
			try
			{
				this.fileMng.Mark(data, mark);
				// After marking, the list is redrawn using the file manager's current progress
				// value.
				view.UpdateKifuList(fileMng.Progress);
			}
			catch (Exception e)
			{
				this.view.NotifyError(this, new ErrorMessageEventArgs(e.Message));
			}
		}

		/// <summary>
		///     処理中かどうか
		/// </summary>
		/// <returns>処理中ならtrue</returns>
		public bool IsProcessing()
		{
			// Any progress value other than 100 counts as still processing.
			return fileMng.Progress != 100;
		}

		/// <summary>
		///     棋譜を検索する
		/// </summary>
		/// <param name="param">検索パラメータ</param>
		public void Search(SearchParam param)
		{
			fileMng.KifuBaseSearch(param);
			view.NotifyChangeData();
		}

		/// <summary>
		///     棋譜をKifu形式でコピーして外に渡す
		/// </summary>
		public string KifCopy()
		{
			// The KIF and KI2 text is produced by a KifuWriter around the matching format object,
			// while USI uses its own writer. Each copy works on the notation currently loaded.
			return notaitonMng.ToNotationString(new KifuWriter(new Kifu(false)));
		}

		/// <summary>
		///     棋譜をKi2形式でコピーして外に渡す
		/// </summary>
		public string Ki2Copy()
		{
			return notaitonMng.ToNotationString(new KifuWriter(new Ki2()));
		}

		/// <summary>
		///     棋譜をUSI形式でコピーして外に渡す
		/// </summary>
		public string UsiCopy()
		{
			return notaitonMng.ToNotationString(new UsiNotation());
		}

		/// <summary>
		///     局面をBOD形式でコピーして外に渡す
		/// </summary>
		public string BodCopy()
		{
			// The BOD and SFEN copies write only the current position, not the move list.
			return notaitonMng.ToPositionString(new BODPosition(new Kifu(false)));
		}

		/// <summary>
		///     局面をSFEN形式でコピーして外に渡す
		/// </summary>
		public string SfenCopy()
		{
			return notaitonMng.ToPositionString(new SfenPosition());
		}

		/// <summary>
		/// These four members delegate directly to the file manager without catching anything, so
		/// unlike the command methods their exceptions reach the caller.
		/// </summary>
		public FilePropertyInfo GetFileProperty(object file)
		{
			return fileMng.GetFileProperty(file);
		}

		public void UpdateDescription(object file, string desc)
		{
			fileMng.UpdateDescription(file, desc);
		}

		public IEnumerable<IPlayerData> GetPlayers()
		{
			return fileMng.GetPlayers();
		}

		public IEnumerable<ITagData> GetTags()
		{
			return fileMng.GetTags();
		}
	}
}
