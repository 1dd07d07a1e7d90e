/*
 * Holds the one document instance for a WPF main window. It tracks the file path, modified flag,
 * auto-connect flag and file version, and drives binary save and load, memory store and recall,
 * and close with disconnect. CreateDocument builds the instance once, and GetDocument returns it.
 * Save and load run as delegates started with BeginInvoke on a worker thread, while a modeless
 * wait dialog shows on the UI thread. Each completion callback posts its cleanup back to the
 * dispatcher captured when the work started. OpenFile must create the unit before the worker reads
 * the file body, because the body is handed to Unit.FileLoad.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using System.Text;
using System.Windows.Input;
using System.Net;
using System.Net.Sockets;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Data.Properties;
using MELDARIA.M864D.Data.Backup;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// M864Dのドキュメント
    /// </summary>
	public class M864DDocument
	{
		/// <summary>
		/// Only EndConnect uses this timer here; it closes the timer before the connection state is
		/// set to offline.
		/// </summary>
		private TimerHelper _ReconnectTimeoutTimer = new TimerHelper();

        #region フィールド
        /// <summary>
        /// 自動接続フラグ変化イベント
        /// </summary>
		public event EventHandler AutoConnectChanged;

        /// <summary>ファイルバーション</summary>
		private uint _FileVersion;             // ファイルバージョン
		/// <summary>
		/// Written into the file header as an Int32 (1 or 0) by SubFileSave and restored by
		/// FileLoadAsync through the AutoConnect setter.
		/// </summary>
		private bool _IsAutoConnect;              // 自動接続の指定

        /// <summary>主画面</summary>
		private Window _MainWindow;
		/// <summary>変更フラグ</summary>
		private bool _IsModified;                 // 保存ファイル、設定等を変更した場合は、true。
        /// <summary>待ち表示ダイアログ</summary>
		private WaitForFinishDlg _dlgWaitForFinish;   // 非同期動作中の、時間がかかる作業の待ちダイアログ用
        /// <summary>Running background save</summary>
		private IAsyncResult _arFileSave;
        /// <summary>ドキュメントのインスタンス</summary>
		private static M864DDocument _Doc;
		// 注意！） 以下の項目は、アイドル中以外は、タッチしないでください。 ---------------------
        /// <summary>切断保留中</summary>
		private bool _IsPendingEndConnect;                             // 終了処理
        // ---------------------------------------------------------------------------------

        #endregion フィールド

		//---------------------------------------------------------
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
		private M864DDocument( Window wndMain )
		{
			// An exception during setup is only logged, so CreateDocument still stores and returns
			// the instance even if later steps, such as the event subscriptions, never ran.
			try
			{
				// The window is stored first because the title line below writes to it, and
				// FileTitle gives "Untitled" there since FilePath is still null.
				this._MainWindow = wndMain;

                //データの初期化（仮設定）
                this.New();

                //Windowタイトルの初期化
                this._MainWindow.Title = string.Format("{0} - " + Resources.PRODUCT_NAME, this.FileTitle);

                //ユーザーレベルの初期化
                DataDynamic.UserLogonLevel = ProtectionLevel.Mid;

                //データ変化イベントの設定
                DataParam.CurrentDataChanged += new EventHandler<NotifyChangePresetMemoryEventArgs>(this.DataParam_CurrentDataChanged);
                // The handler marks the document modified, so CanClose will ask to save after any
                // static data change.
                DataStatic.StaticDataModified += new EventHandler(DataStatic_StaticDataModified);
                DataStatic.ChangeSafeSettingChanged += new EventHandler(DataStatic_ChangeSafeSettingChanged);
            }
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

        #endregion コンストラクタ


        #region プロパティ

        /// <summary>
        /// ファイルタイトルの取得
        /// </summary>
		public string FileTitle
		{
			get
			{
				// A null or empty path gives "Untitled"; otherwise the folder and extension are
				// dropped, so a path ending in "show.m8d" gives "show".
				if ((this.FilePath == null) || (this.FilePath.Length == 0))
					return "Untitled";
				return System.IO.Path.GetFileNameWithoutExtension( this.FilePath );
			}
		}


        /// <summary>
        /// ファイルパスの取得
        /// </summary>
        public string FilePath { get; private set; }


        /// <summary>
        /// 更新フラグの取得と設定
        /// </summary>
		public bool IsModified
		{
			get { return this._IsModified; }
			set
			{
				// The guard only skips a redundant write; no event is raised, so setting this
				// behaves like a plain field. It is also written from worker threads in
				// SubFileSave, SubCreateUnitAsync and FileLoadAsync.
				if ( this._IsModified != value )
				{
					this._IsModified = value;
				}
			}
		}

        /// <summary>
        /// 新規接続の準備
        /// </summary>
        public bool NewConnectionReady
        {
            // Reads the readiness flag of the edit communication processor held by the network
            // manager singleton.
            get { return TcpNetworkManager.GetInstance().EditCommProc.NewConnectionReady; }
        }

        /// <summary>
        /// オンラインフラグの取得
        /// </summary>
		public bool Connected
		{
            // Online state comes from DataDynamic. It is separate from the TCP edit channel's
            // Connected flag, which PrepareToPendingEndConnect checks.
            get { return DataDynamic.IsOnline; }
		}


        /// <summary>
        /// ファイルバージョンの取得
        /// </summary>
		public uint FileVersion
		{
			get { return this._FileVersion; }
		}


        /// <summary>
        /// 自動接続フラグの取得と設定
        /// </summary>
        public bool AutoConnect
        {
			get { return this._IsAutoConnect; }
			set
			{
				// The event is raised on every set, even when the value is unchanged.
				// FileLoadAsync sets this on a worker thread, so handlers run on that thread in
				// that case.
				this._IsAutoConnect = value;

                //自動接続のイベント
                if (this.AutoConnectChanged != null)
                {
                    this.AutoConnectChanged( this, new EventArgs() );
				}
			}
		}


        /// <summary>
        /// ユニットの取得
        /// </summary>
        public M864DUnit Unit { get;private set; }


        /// <summary>
        /// ユニットの取得
        /// </summary>
		public bool HasValidUnit
		{
			get
			{
                // True once CreateUnit has run, and false again after Close clears the unit.
                if (this.Unit != null)
                {
                    return true;
                }
                return false;
			}
		}


        /// <summary>
        /// MainWindowの取得
        /// </summary>
		public Window MainWindow
		{
			get
			{
				return this._MainWindow;
			}
		}

        #endregion プロパティ



        #region イベント ハンドラ

        /// <summary>
        /// DataParamデータ変更ハンドラ
        /// </summary>
		private void DataParam_CurrentDataChanged( object sender, NotifyChangePresetMemoryEventArgs e )
		{
			// Reloads the unit's view of the preset number carried by the event. If no unit
			// exists, the resulting exception is caught and logged.
			try
			{
				// メモリ番号にもとづいた設定を行う
				this.Unit.ReloadCurrentData( e.PRESETNO );
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}


        /// <summary>
        /// 静的データ変更ハンドラ
        /// </summary>
        private void DataStatic_StaticDataModified(object sender, EventArgs e)
        {
            // Goes through the singleton, which is this same instance, and only sets the flag; the
            // save prompt appears later in CanClose.
            try
            {
                // ファイルを変更したことにして、終了時の確認をしたりする。
                GetDocument().IsModified = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>
        /// チェンジセイフ変更ハンドラ
        /// </summary>
        private void DataStatic_ChangeSafeSettingChanged(object sender, EventArgs e)
        {
            // Refreshes the unit's change-safe target flags. StoreToMemory also calls this, but
            // only when it stores into a memory other than the current one.
            this.Unit.SetChangeSafeTargetFlag();
        }

        #endregion イベント ハンドラ



        #region コンストラクタ、デストラクタ

        /// <summary>
        /// ドキュメントの生成
        /// </summary>
        public static M864DDocument CreateDocument(Window wndMain)
        {
            // Only the first call constructs the instance. Later calls ignore wndMain and return
            // the existing document.
            if (_Doc == null)
            {
                _Doc = new M864DDocument(wndMain);
            }
            return _Doc;
        }


        /// <summary>
        /// ドキュメントの取得
        /// </summary>
        public static M864DDocument GetDocument()
        {
			// Returns null until CreateDocument has run. Handlers and FinishingFileLoad call
			// members on the result directly.
			return _Doc;
		}

        #endregion コンストラクタ、デストラクタ


        #region 機能メソッド

        /// <summary>
        /// 待ち表示ダイアログ表示
        /// </summary>
        public void ShowWaitForFinishDlg( string strMessage )
        {
            // Closes any dialog already open, so at most one wait dialog exists. Show is modeless,
            // so the caller continues while the dialog stays up.
            if (this._dlgWaitForFinish != null)
            {
                CloseWaitForFinishDlg();
            }
            this._dlgWaitForFinish = new WaitForFinishDlg(strMessage);
            this._dlgWaitForFinish.Owner = this._MainWindow;
            this._dlgWaitForFinish.Show();
        }


        /// <summary>
        /// 待ち表示ダイアログを閉じる
        /// </summary>
        public void CloseWaitForFinishDlg()
        {
            if (this._dlgWaitForFinish != null)
            {
                this._dlgWaitForFinish.Close();
                // Clearing the reference makes a repeated close harmless and lets
                // ShowWaitForFinishDlg see that nothing is open.
                this._dlgWaitForFinish = null;
            }
        }


        /// <summary>
        /// 編集終了時の、変更保存確認
        /// </summary>
		public EditEndResult QueryEditEnd()
		{
			// When nothing is being edited, there is nothing to save or discard, so no prompt
			// appears and the caller proceeds.
			if( DataParam.Instance.IsEditing == false )
			{
                return EditEndResult.Nocare;
			}
 
			// Becomes true only when user levels are switched on and the Store security level is
			// at least the logon level. For example, Store at Mid with logon Mid gives true, and
			// with user levels off it stays false.
			bool bPermittedToChangeSilently = false;
            if (DataStatic.Instance.IsUserLevelOn())
            {
                // NOTE：ユーザレベル設定がOFFの場合は、通常と同じダイアログを出す
                ProtectionLevel nUserLevel = DataDynamic.UserLogonLevel;
                if (DataStatic.Instance.GetSecurityLevel(SecurityTarget.Store) >= nUserLevel)
                {
                    bPermittedToChangeSilently = true;
                }
            }
 
			// Online, a dedicated dialog decides the outcome. Offline, either a Yes/No/Cancel
			// message box appears, or, when permitted, only ChangeMemory's own OK/Cancel discard
			// prompt.
			if( this.Connected )
			{
                EditEndQuestionDlg dlgEditEndQuestion = new EditEndQuestionDlg(bPermittedToChangeSilently);
				// Closing the dialog without a true result skips the switch and returns Cancel.
				if ( dlgEditEndQuestion.ShowDialog() == true )
				{
                    // Store overwrites the current memory with the edited data; the bool from
                    // StoreToMemory is not checked.
                    EditEndResult bResult = dlgEditEndQuestion.ResultEditEnd;

					switch( bResult )
					{
						case EditEndResult.Store:
                            // ------------------------------------------------------------
                            // 現在のメモリーに上書き保存
                            this.StoreToMemory( DataStatic.CurrentMemoryNo, false );
							return EditEndResult.Store;

						case EditEndResult.Nocare:
							return EditEndResult.Nocare;

						// Trash reloads the current memory with no prompt, synchronously, and with
						// bSend true, which drops the edits. A false result breaks out of the
						// switch and ends as Cancel.
						case EditEndResult.Trash:
							// ---------------------------------------------------
							// 変更を破棄して、終了
							if ( ! this.ChangeMemory( DataStatic.CurrentMemoryNo, false, false, true ) )
							{
								break;
							}
							// else through to return
							return EditEndResult.Trash;
					}
				}
			}
			else
			{
				if( bPermittedToChangeSilently == false )
				{
                    string sMessageTemplate = Resources.DOC_MES_DATAEDITING + "\n" + Resources.DOC_MES_STOREMEMORY_Q + "\n" + Resources.DOC_MES_IFNOSTORE;
                    // The current memory number is placed into the combined resource text, one
                    // message line per resource.
                    string strMessage = string.Format(sMessageTemplate, DataStatic.CurrentMemoryNo);

                    // Yes stores and No discards. Cancel, or any other result, leaves the switch
                    // and returns Cancel.
                    MessageBoxResult nResult = MessageBox.Show(MainWindow, strMessage, Resources.PRODUCT_NAME, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
					switch (nResult)
					{
						case MessageBoxResult.Yes:
                            //（現在のメモリに）上書き保存
							this.StoreToMemory( DataStatic.CurrentMemoryNo, false );
							return EditEndResult.Store;
						case MessageBoxResult.No:
							if( ! this.ChangeMemory( DataStatic.CurrentMemoryNo, false, false, true ) )
							{
								break;
							}
							return EditEndResult.Trash;
					}
				}
				else
				{
					// With bConfirm true, ChangeMemory asks OK/Cancel itself. OK discards and
					// returns Trash, and Cancel falls through to Cancel.
					if ( this.ChangeMemory( DataStatic.CurrentMemoryNo, true, false, true ) )
					{
						return EditEndResult.Trash;
					}
				}
			}
			// This is reached by every refused or cancelled path, so callers keep the current
			// state.
			return EditEndResult.Cancel;
		}


        /// <summary>
        /// データを新しく生成する
        /// </summary>
        public void New()
        {
            // Only the file version is reset to the newest supported value; no data is cleared
            // here.
            this._FileVersion = DataConst.FileVersion;	// defaultは最新版にする。
        }


        /// <summary>
        /// 閉じる前処理
        /// </summary>
		public bool CanClose()
		{
			// Stays true unless the user cancels or the save does not succeed.
			bool result = true;

			if ( this.IsModified )
			{
				// GetFileNameWithoutExtension gives null for a null path and an empty string for
				// an empty one; the next line handles both.
				string sFileName = System.IO.Path.GetFileNameWithoutExtension( this.FilePath );
				if ( ( sFileName == null ) || ( sFileName == string.Empty ) )
					sFileName = "Untitled";

                string messageTemplate = Resources.DOC_MES_SAVE_CHANGES_Q;
                string strMessage = string.Format(messageTemplate, sFileName);

                MessageBoxResult nResult = MessageBox.Show(this._MainWindow, strMessage, Resources.PRODUCT_NAME, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
                switch (nResult)
                {
					case MessageBoxResult.Yes:
						// FileSave returns true once a save has been started and false when the
						// save dialog was cancelled, which keeps the window open.
						if ( this.FileSave() )
						{
							// The document closes next, so wait for the background save; a failed save keeps it open.
							this._arFileSave.AsyncWaitHandle.WaitOne();
							// SubFileSave clears IsModified only as its last successful step. If
							// it throws, the flag stays set and this returns false.
							result = !this.IsModified;
						}
						else
						{
							result = false;
						}
					break;

					case MessageBoxResult.No:
						// Answering No drops the changes by clearing the flag, so later checks do
						// not ask again.
						this.IsModified = false;
					break;

					case MessageBoxResult.Cancel:
						// Cancel keeps the document open with its changes.
						result = false;
					break;
				}
			}
			return result;
		}


        /// <summary>
        /// ドキュメントを閉じる（非同期）
        /// </summary>
        public void CloseAsync(bool withoutConfirm)
        {
            // Runs Close synchronously. This is the Action<bool> that PrepareToPendingEndConnect
            // posts to the dispatcher, and exceptions are logged here instead of escaping into the
            // dispatcher.
            try
            {
                this.Close(withoutConfirm);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>
        /// ドキュメントを閉じる
        /// </summary>
        public void Close(bool withoutConfirm)
        {
            
            // The edit query runs only when online and confirmation is wanted. Offline, or with
            // withoutConfirm, the method goes straight to teardown.
            if ( (this.Connected) && (!withoutConfirm) )
			{		// ローカルでの切断を求められた場合はここを通る
                // The posted action calls Close again with the same flag. The second pass runs
                // QueryEditEnd again before it disconnects.
                Action<bool> dlgPostAction = new Action<bool>(this.CloseAsync);
				
				// ---------- effective if (pending close connect)
				switch( this.QueryEditEnd() )
				{
				// Store and Trash both end up in the pending-disconnect step and return without
				// teardown. If the edit channel is not connected, nothing is posted and this call
				// ends with the document unchanged.
				case EditEndResult.Store:
					// break;  // through
				case EditEndResult.Trash:
                    // ここで切断待ちへ
					this.PrepareToPendingEndConnect( dlgPostAction, withoutConfirm );
					return;
				// Cancel leaves the connection and the document as they are.
				case EditEndResult.Cancel:
					return;
				// Nocare, which means nothing was edited or the user did not care, continues to
				// EndConnect and the teardown below.
				default:
					break;		// through
				}
				// --------
				
                //切断
				this.EndConnect();
			}

			// Dropping the unit also makes HasValidUnit false and makes FinishingFileLoad skip its
			// work.
			if ( this.Unit != null )
				this.Unit = null;

			// Going through the setter raises AutoConnectChanged.
			this.AutoConnect = false;

			// An empty path makes FileTitle "Untitled" for the title line below and sends the next
			// FileSave to the save dialog.
			this.FilePath = string.Empty;
			this.IsModified = false;

			this._MainWindow.Title = string.Format( "{0} - M-864D", this.FileTitle );

			// static オブジェクトを消去
			DataStatic.DeleteStatic();

			// Dynamic オブジェクトの消去と= new DataDynamic();の効果は同じ
			DataDynamic.UserLogonLevel = ProtectionLevel.Mid;

            //自動ガベージコレクション
			GC.Collect();
		}


        /// <summary>
        /// UIユニットを作成する
        /// </summary>
        public void CreateUnit(UnitCreatePurpose nPurpose)
        {
            // ------ ここだけが直接呼び出し --------
            Action init = new Action(this.SubCreateUnitAsync);
            // The worker only sets IsModified. Its callback posts the empty EndSubCreateUnit to
            // the dispatcher captured here on the calling thread. The unit itself is built
            // synchronously on the following lines.
            init.BeginInvoke(this.CallbackSubCreateUnit, System.Windows.Threading.Dispatcher.CurrentDispatcher);
            // -------

            this.Unit = new M864DUnit();

            //（Unit生成には、データアレイを確保する必要があるので、以下はそのあと）
            if (nPurpose == UnitCreatePurpose.New)
            {
                // Only a new document pushes the static settings into the data array. Open leaves
                // that to the file load, and BulkReceive leaves it to the received data.
                DataStatic.Instance.WriteToDataArray();
            }

            // Only New gets a fresh timestamp. Open and BulkReceive keep the timestamps that came
            // with their data.
            switch (nPurpose)
            {
                case UnitCreatePurpose.New:
                    DataParam.Instance.RefreshTimeStamp();
                    break;
                case UnitCreatePurpose.Open:
                    break;
                case UnitCreatePurpose.BulkReceive:
                    // This condition is called during downloading of setting data from device.
                    // But timestamp has been already set.
                    break;
            }
            
            // Unitによって、ImageContainerが再更新される
            M864DDirector.Instance.SetupUnitView();
            
            // 進捗ダイアログを表示
            if (nPurpose == UnitCreatePurpose.New)
            {
                // New and BulkReceive show their own wait message here; Open shows its reading
                // message in OpenFile.
                this.ShowWaitForFinishDlg(Resources.MES_CREATINGUNIT);
            }
            else if (nPurpose == UnitCreatePurpose.BulkReceive)
            {
                this.ShowWaitForFinishDlg(Resources.MES_PREPARATION);
            }
        }


        /// <summary>
        /// UIユニットの作成（非同期）
        /// </summary>
        private void SubCreateUnitAsync()
        {
            // Runs on a worker thread and only marks the document modified.
            this.IsModified = true;
        }


        /// <summary>
        /// UIユニット作成の完了（非同期）
        /// </summary>
        private void CallbackSubCreateUnit(IAsyncResult ar)
        {
            try
            {
                // AsyncState is the dispatcher passed to BeginInvoke. This callback runs on the
                // worker thread, so UI work is sent through that dispatcher.
                Dispatcher dispatcher = ar.AsyncState as Dispatcher;
                if (dispatcher != null)
                {
                    // 待ちダイアログの終了
                    dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.EndSubCreateUnit));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>
        /// UIユニット作成の後処理
        /// </summary>
        private void EndSubCreateUnit()
        {
        }


        /// <summary>
        /// 　設定データの作業領域への反映
        /// </summary>
        public void CurrentDataWriteToWorkArea()
        {
            // データを書き込む
            this.Unit.CurrentDataWriteToWorkArea();
        }

        #endregion 機能メソッド


        #region ファイル操作

        /// <summary>
        /// ファイルの保存（非同期）
        /// </summary>
		private void SubFileSave( string sFilePath )
		{
			// Runs on a worker thread started by FileSave. The header order is: type name, UInt32
			// version, Int32 auto-connect, Int32 editing flag, 4 IP bytes, memory number, one
			// Int32 per security target, then 24 Int64 timestamps, followed by the unit body.
			// FileLoadAsync reads the fields in this same order.
			try
			{
                System.IO.FileStream file;
				// FileMode.Create truncates an existing file, so a failure partway through leaves
				// a partly written file behind.
				using( file = new System.IO.FileStream( sFilePath, FileMode.Create ) )
				{
					BinaryWriter bw = new BinaryWriter( file );

					// The loader reads back exactly g_szTypeName.Length bytes for this field and
					// compares them as ASCII.
					bw.Write( DataConst.g_szTypeName );						// ファイル識別番号（＝形式名）
					// The current format version is always written, even if the document was
					// loaded from an older file.
					bw.Write( DataConst.FileVersion );						// ファイルのバージョン番号

					// Convert.ToInt32 turns the bool into 1 or 0, so this field always takes four
					// bytes.
					bw.Write( Convert.ToInt32( AutoConnect ) );				// 自動接続の情報

					bw.Write( Convert.ToInt32( DataParam.Instance.IsEditing ) );	// データ無変更の場合はFalseとなって、ロードに続いた保存の場合のメモリー切り替えの際、確認ダイアログが省かれる。

					// NOTE：以下は無条件でエントリしないと、バージョンアップの際、回帰できない可能性あり
					IPAddress ipaDevice = DataStatic.GetUnitIPAddress();
					// The first four address bytes are read as a UInt32 to test for zero. A
					// missing or zero address is written as four zero bytes, which the loader
					// treats as "no address" and skips.
					if ( ( ipaDevice != null ) && ( BitConverter.ToUInt32( ipaDevice.GetAddressBytes(), 0 ) != 0 ) )
					{
						bw.Write( ipaDevice.GetAddressBytes() );				// ユニットの IPアドレスの保存
					}
					else
					{
						bw.Write( new byte[] { 0, 0, 0, 0 } );              // 0.0.0.0
					}

					// The loader reads this back as an Int32.
					bw.Write( DataStatic.CurrentMemoryNo );					// 現在のメモリー番号

                    //セキュリティ設定を全て0で書き込む
                    foreach (SecurityTarget target in DataConst.SecurityTargetEnumeration())
                    {
                        // Every target is written as zero. On reload, files of version 2 or lower
                        // apply levels only when some value is nonzero, so these zeros change
                        // nothing.
                        bw.Write(Convert.ToInt32(0));
                    }

                    // FileLoadAsync reads the same NoEnumeration(24) sequence, so both sides walk
                    // the same slot numbers.
                    foreach (int no in DataConst.NoEnumeration(24))
					{
						Int64 nTimeStamp = DataStatic.Instance.GetTimeStamp( no );
						bw.Write( nTimeStamp );									// TimeStampの書き込み
					}


                    // The unit appends its own body to the same stream after the header, tagged
                    // with the current version.
                    this.Unit.FileSave(file, DataConst.FileVersion);

                }
                // The path and the remembered folder change only after the stream has closed
                // without error. The folder becomes the starting folder for the next open or save
                // dialog.
                this.FilePath = sFilePath;

                ProfileHelper.WriteProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", Path.GetDirectoryName(sFilePath));

                // Cleared last, so CanClose's check of !IsModified after waiting tells whether the
                // whole save succeeded.
                this.IsModified = false;
			}
			catch (Exception ex)
			{
				// This runs on a worker thread, so the message is posted to the main window's dispatcher.
				this._MainWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
				{
					MessageBox.Show(this._MainWindow, ex.Message, Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}));
				// The exception is not rethrown, so the delegate ends normally and
				// CallbackFileSave still posts EndFileSave to close the wait dialog.
				LoggingHelper.ErrorLog(ex);
			}
		}


        /// <summary>
        /// ファイル保存の完了（非同期）
        /// </summary>
		private void CallbackFileSave( IAsyncResult ar )
		{
			try
			{
				// Same pattern as CallbackSubCreateUnit: it runs on the worker thread and hands
				// the UI cleanup to the captured dispatcher.
				Dispatcher objDispatcher = ar.AsyncState as Dispatcher;

				if( objDispatcher != null )
				{
					// 待ちダイアログの終了
					objDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(EndFileSave));
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}


        /// <summary>
        /// ファイル保存の後処理
        /// </summary>
		private void EndFileSave()
		{
			try
			{
                // Runs on the UI thread after the worker finishes. The title is refreshed here
                // because SubFileSave may only now have set FilePath.
                CloseWaitForFinishDlg();
                MainWindow.Title = string.Format("{0} - M-864D", this.FileTitle);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}


        /// <summary>
        /// ファイルの保存（指定フォルダ)
        /// </summary>
        private bool FileSave( string sFilePath )
		{
			// 保存前にユニットの編集操作値を書き込んでおく
            CurrentDataWriteToWorkArea();

            // ------ ここだけが直接呼び出し --------
            Action<string> operation = new Action<string>(this.SubFileSave);
            // The unit's edits were flushed just above, on the UI thread, before the worker
            // starts. The IAsyncResult is kept so CanClose can block on it. The title set below
            // still uses the old path until EndFileSave runs.
            this._arFileSave = operation.BeginInvoke(sFilePath, this.CallbackFileSave, System.Windows.Threading.Dispatcher.CurrentDispatcher);
			// -------

            //ダイアログの表示
            ShowWaitForFinishDlg(Resources.MES_SAVINGFILE);

			// Mainウィンドウのタイトルを変更
            MainWindow.Title = string.Format("{0} - M-864D", this.FileTitle);
			// This returns true as soon as the save has started, not when it finishes; CanClose
			// waits for the save itself.
			return true;
		}


        /// <summary>
        /// ファイルの保存（規定フォルダ)
        /// </summary>
        public bool FileSaveWithDialog()
        {
			System.Windows.Forms.SaveFileDialog sfd = CreateSaveFileDialog();
			// True means the user chose a file and the save was started; false means the dialog
			// was cancelled and nothing was written.
			if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				FileSave(sfd.FileName);
				return true;
			}
			return false;
		}


        /// <summary>
        /// 保存専用のダイアログの生成
        /// </summary>
        public System.Windows.Forms.SaveFileDialog CreateSaveFileDialog()
        {
            // The starting folder comes from the profile key written after each successful save or
            // load, with the personal folder as the default. The file name field is prefilled with
            // FileTitle, which is "Untitled" for a new document.
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();

            string filter = "M-864D Files (*.m8d)|*.m8d|";
            
            filter = filter + "|";

            // M-864Dの拡張子を取得する
            string extention;
            extention = Resources.FILE_EXTENTION;

            sfd.Filter = filter;
            sfd.DefaultExt = extention;
            sfd.InitialDirectory = ProfileHelper.GetProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", ProfileHelper.GetPersonalDirectory() );
            sfd.FilterIndex = 0;
            sfd.FileName = this.FileTitle;

            return sfd;
        }

        /// <summary>
        /// ファイルの保存（デフォルトフォルダ)
        /// </summary>
        public bool FileSave()
        {
            // FilePath がまだ存在しなければ、ダイアログで保存先を指定する
            if (!File.Exists(this.FilePath))
            {
                // File.Exists is false for a null or empty path and for a file that has been
                // removed, so those cases ask for a location.
                return this.FileSaveWithDialog();
            }
            // Otherwise the known file is overwritten in place without a dialog.
            return this.FileSave(this.FilePath);
        }

        /// <summary>
        /// 指定のファイルを開く
        /// </summary>
        public bool OpenFile(string sFilePath)
        {
            // ファイルの存在を確認する場合は、このメソッド内で行うこと。
            if (System.IO.File.Exists(sFilePath))
            {
                // The unit must exist before the worker starts, because FileLoadAsync passes the
                // file body to Unit.FileLoad.
                this.CreateUnit(UnitCreatePurpose.Open);

                // Set before the load starts, so the version the load reads from the file stays.
                this._FileVersion = DataConst.FileVersion;

                // ------ ここだけが直接呼び出し --------
                Action<string> filesave = new Action<string>(this.FileLoadAsync);
                // The worker reads the file. CallbackFileLoad then posts EndFileLoadAsync to the
                // dispatcher captured here on the calling thread.
                filesave.BeginInvoke(sFilePath, this.CallbackFileLoad, System.Windows.Threading.Dispatcher.CurrentDispatcher);
                // -------

                // 待ちダイアログの表示
                this.ShowWaitForFinishDlg(Resources.MES_READINGFILE);

                // Runs right after the load starts, so the logon level is reset while the worker
                // is still reading.
                DataDynamic.UserLogonLevel = ProtectionLevel.Mid;

                // True only means the load started; failures are reported later from the worker's
                // catch block.
                return true;
            }
            // A missing file returns false before any unit is created.
            return false;
        }


        /// <summary>
        /// ファイルの読み込み
        /// </summary>
        private void FileLoadAsync(string sFilePath)
        {
            // Despite its name, this returns true for a zero byte, so TrueForAll with it means
            // "all four bytes are zero".
            Predicate<byte> notNull = (byte bTarget) =>
            {
                if (bTarget != 0)
                {
                    return false;
                }
                return true;
            };
            try
            {
                // Opening with ReadWrite makes a read-only file throw UnauthorizedAccessException,
                // which the catch block reports with its own message.
                using (FileStream file = new FileStream(sFilePath, FileMode.Open, FileAccess.ReadWrite))
                {
                    BinaryReader br = new BinaryReader(file);

                    string szDocMagic = Encoding.ASCII.GetString(br.ReadBytes(DataConst.g_szTypeName.Length));
                    // A file whose leading bytes do not match is rejected before any state
                    // changes.
                    if (szDocMagic != "DocM864D")
                    {
                        string strErrorMessage = Resources.DOC_MES_FAILED_FILEOPEN + "\n" + Resources.DOC_MES_NOTSUPPORTED_FILE;
                        throw new InvalidFileFormatException(strErrorMessage);
                    }

                    this._FileVersion = br.ReadUInt32();
                    // Files newer than this build are rejected, while older versions are accepted
                    // and steer the branches below.
                    if (this._FileVersion > DataConst.FileVersion)
                    {
                        string sFileVersion = String.Format("File Version {0}", this._FileVersion);
                        string strErrorMessage = Resources.DOC_MES_FAILED_FILEOPEN + "\n" + sFileVersion + "\n" + Resources.DOC_MES_NOTSUPPORTED_FILEVERSION;
                        throw new InvalidFileFormatException(strErrorMessage);
                    }

                    // Goes through the setter, so AutoConnectChanged is raised on this worker
                    // thread.
                    this.AutoConnect = Convert.ToBoolean(br.ReadInt32());

                    // バージョン２では、ここから、編集状態フラグが存在
                    if (this._FileVersion >= 2)
                    {   // User Level B以下作業者用情報があるので、ファイルの保存時にチェック
                        // The editing flag exists only from version 2 on; version 1 files leave
                        // IsEditing unchanged.
                        bool IsEditing = Convert.ToBoolean(br.ReadInt32());

                        DataParam.Instance.IsEditing = IsEditing;
                    }

                    // NOTE：以下は無条件でエントリしないと、バージョンアップの際、回帰できない可能性あり
                    byte[] IpAddress = br.ReadBytes(4);
                    // The address is applied only when some byte is nonzero, so four zero bytes
                    // keep the address already set.
                    if (!Array.TrueForAll(IpAddress, notNull))
                    {
                        DataStatic.SetUnitIPAddress(new IPAddress(IpAddress));
                    }

                    // The memory number is applied with false, the same argument StoreToMemory
                    // passes.
                    DataStatic.SetCurrentMemoryNo(br.ReadInt32(), false);			// 現在のメモリー番号

                    // Each target's Int32 is cut to a byte and stored at the target's integer
                    // value, so every target value must be below 4.
                    byte[] protectionSetting = new byte[4];
                    foreach (SecurityTarget target in DataConst.SecurityTargetEnumeration())
                    {
                        protectionSetting[(int)target] = (byte)br.ReadInt32();
                    }

                    // TimeStampはSecurityレベルの確定前に書き込んでおく
                    foreach(int no in DataConst.NoEnumeration(24))
                    {
                        // Timestamps are applied before Unit.FileLoad and before any security
                        // level is set.
                        DataStatic.Instance.SetTimeStamp(br.ReadInt64(), no);
                    }

                    // The unit reads the rest of the stream and uses the file's version to parse
                    // it.
                    this.Unit.FileLoad(file, this._FileVersion);

                    // 旧バージョンのファイルでは、0以外の保護設定がある場合のみ反映する
                    if (this._FileVersion <= 2)
                    {
                        // Only files of version 2 or lower apply stored levels, and only when at
                        // least one is nonzero. For example, {0,2,0,0} applies all four levels,
                        // while the all-zero values that SubFileSave writes are ignored.
                        bool bOverWrite = false;
                        foreach (byte Level in protectionSetting)
                        {
                            if (Level != 0)
                            {
                                bOverWrite = true;
                                break;
                            }
                        }
                        if (bOverWrite == true)
                        {
                            DataStatic.Instance.SetOldFileVersionSecurityLevel(protectionSetting);
                        }

                    }

                    // Runs after the body has been read, so the fader configuration reflects the
                    // loaded data.
                    this.Unit.ApplyFaderConfig();
                }
                // The path and a cleared modified flag are set only after every read succeeded.
                this.FilePath = sFilePath;
                this.IsModified = false;
                ProfileHelper.WriteProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", Path.GetDirectoryName(sFilePath));
            }
            catch (Exception ex)
            {
                // A read-only file gets its own message, while every other failure shows the
                // exception text further down. All UI work is posted, because this catch runs on
                // the worker thread.
                if (ex is UnauthorizedAccessException)
                {     // 読み取り専用ファイル判定
                    this._MainWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        MessageBox.Show(this._MainWindow, Resources.MES_READONLYFILE, Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }));
                }
                
                this._MainWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                {
                    M864DDocument doc = M864DDocument.GetDocument();
                    // OpenFile created a unit before the load, so a failed load normally closes
                    // the document with withoutConfirm true, which skips the edit query, and then
                    // tells the view to reset.
                    if (doc.Unit != null)
                    {
                        // 定常状態で起動していた場合は終了する
                        doc.Close(true);

                        // ユニットが初期化されたことをViewに伝える
                        M864DDirector.Instance.NotifyUnitViewSetupChanged();
                    }
                }));

                if (!(ex is UnauthorizedAccessException))
                {     // 読み取り専用ファイル以外のエラー
                    this._MainWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        MessageBox.Show(this._MainWindow, ex.Message, Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }));
                }

                // The exception is not rethrown, so CallbackFileLoad still posts EndFileLoadAsync.
                // The teardown posted above is queued ahead of it, so FinishingFileLoad finds Unit
                // null and does nothing, while the wait dialog is still closed.
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>
        /// ファイル読み込みの後処理
        /// </summary>
        private void CallbackFileLoad(IAsyncResult ar)
        {
            try
            {
                Dispatcher objDispatcher = ar.AsyncState as Dispatcher;

                // Same pattern as CallbackFileSave: the UI follow-up goes through the dispatcher
                // captured in OpenFile.
                if (objDispatcher != null)
                {
                    // 後処理を開始
                    objDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(this.EndFileLoadAsync));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>
        /// ファイル読み込みの後処理（非同期）
        /// </summary>
        private void EndFileLoadAsync()
        {
            try
            {
                // Runs on the UI thread once the worker has finished.
                this.FinishingFileLoad();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                // 待ちダイアログを必ず消す
                this.CloseWaitForFinishDlg();
            }
        }


        /// <summary>
        /// ファイルを開くダイアログボックスの表示
        /// </summary>
		public string FileOpenWithDialog()
		{
			// Returns the chosen path, or null on cancel. OpenFile returns false for null, because
			// File.Exists is false for a null path.
			System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            string filter = "M-864D Files (*.m8d)|*.m8d|";

            filter = filter + "|";

            // M-864Dの拡張子を取得する
            string extention;
            extention = Resources.FILE_EXTENTION;

            ofd.Filter = filter;
			ofd.DefaultExt = extention;
            // Uses the same remembered folder as the save dialog.
            ofd.InitialDirectory = ProfileHelper.GetProfileString(DataConst.g_sAppNameForSettings, "DocumentSettings", "LastSelectedFolderName", ProfileHelper.GetPersonalDirectory() );
			ofd.FilterIndex = 0; // FilterIndex プロパティに保存されている値
			ofd.Multiselect = false;
			ofd.ReadOnlyChecked = false; // スタート時の読み取り専用チェック状態
			ofd.ShowReadOnly = false; // 読取り専用ボックスを表示しない

			if ( ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK )
			{
				return ofd.FileName;
			}
			return null;
		}


        /// <summary>
        /// ファイル読み込み後処理
        /// </summary>
        public void FinishingFileLoad()
        {
            // The singleton is this same instance.
            M864DDocument doc = GetDocument();

            // Does nothing when the unit is null, which is the state after a failed load has
            // closed the document.
            if (doc.Unit != null)
            {
                //編集中でない、かつ Change Safe　がかかっていなければ、Stored に切り替える。
                if (false == DataParam.Instance.IsEditing && false == DataStatic.Instance.IsChangeSafeEnabled)
                {
                    // NOTE：File 読み込みで確認を聞かずに強制的に、Memory変更を実行するが、試聴ボタンはQuiet状態で終了するので問題ない。
					ChangeMemory(DataStatic.CurrentMemoryNo, false, true, false);
				}
				else
				{       // メモリー0 を非同期で読み込む
					// Here the loaded current memory number stays as it is, and memory 0 is loaded
					// into the parameters instead. In the other branch, ChangeMemory uses the
					// loaded number, so IsModified stays false because the number does not change.
					Dispatcher.CurrentDispatcher.BeginInvoke( DispatcherPriority.Normal, new Action<int, bool>( LoadMemoryToDataParamAsync ), 0, false );       // Stored : Memory no.0
				}

                //すべてのプロテクションのフラグを設定する
                DataStatic.NotifyZMSettingChanged();
                // Raised after the unit has loaded, so listeners see the security settings from
                // the file.
                DataStatic.NotifySecuritySettingChanged();
                DataStatic.NotifyChangeSafeSettingChanged();

                // ユニットが初期化されたことをViewに伝える
                M864DDirector.Instance.NotifyUnitViewSetupChanged();

                // Mainウィンドウのタイトルを変更
                this._MainWindow.Title = string.Format("{0} - M-864D", this.FileTitle);
            }
        }

        #endregion ファイル操作


        #region 通信

        /// <summary>
        /// バックアップファイルの作成
        /// </summary>
        public void CreateBackupFile( string sFilePath, IPAddress ipaTarget, uint nReceivedFileVersion, BackupDataTemp dbBackup)
		{
			// Writes the same header layout as SubFileSave, but from backup data. Auto-connect is
			// written as false, the address comes from the caller, and the body is written by
			// dbBackup.
			try
			{
				// Checked before FileMode.Create runs, because Create makes the file exist.
				bool bNewToFile = false;
				if ( !File.Exists( sFilePath ) )
				{
					bNewToFile = true;
				}

				using ( FileStream file = new FileStream( sFilePath, FileMode.Create ) )
				{
					BinaryWriter bw = new BinaryWriter( file );

					bw.Write( DataConst.g_szTypeName );						// ファイル識別番号（＝形式名）
					bw.Write( DataConst.FileVersion );						// ファイルのバージョン番号

					// Backups are always saved without auto-connect.
					bw.Write( Convert.ToInt32( false ) );				// 自動接続の情報

					bw.Write( Convert.ToInt32( dbBackup.GetEditStatus() ) );	// データ無変更の場合はFalseとなって、ロードに続いた保存の場合のメモリー切り替えの際、確認ダイアログが省かれる。
                    
					// NOTE：以下は無条件でエントリしないと、バージョンアップの際、回帰できない可能性あり
					bw.Write( ipaTarget.GetAddressBytes() );
					// The backup's preset number goes into the current-memory slot that the loader
					// reads.
					bw.Write( dbBackup.GetPresetNo() );					// 現在のメモリー番号

                    //セキュリティ設定を全て0で書き込む
                    foreach (SecurityTarget target in DataConst.SecurityTargetEnumeration())
                    {
                        // Zeros here match SubFileSave, so on reload they are ignored under the
                        // same nonzero rule.
                        bw.Write(Convert.ToInt32(0));
                    }

                    foreach (int no in DataConst.NoEnumeration(24))
					{
						Int64 nTimeStamp = dbBackup.GetTimeStamp( no );
						bw.Write( nTimeStamp );									// TimeStampの書き込み
					}

					// The body is written with the version received from the device, not with the
					// header's version constant.
					dbBackup.FileSave(file, nReceivedFileVersion);
				}

				// Only a newly created file gets the extra access rule; an existing file keeps its
				// current permissions.
				if ( bNewToFile )
				{
					FileInfo fi = new FileInfo( sFilePath );
					if( fi != null )
					{
						System.Security.AccessControl.FileSecurity fs = fi.GetAccessControl();
						// Grants Modify to the account name "Users" on top of the file's existing
						// rules.
						fs.AddAccessRule( new System.Security.AccessControl.FileSystemAccessRule( "Users", System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.AccessControlType.Allow ) );
						fi.SetAccessControl( fs );
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are only logged; the caller gets no result or exception.
				LoggingHelper.ErrorLog(ex);
			}
		}

		#endregion 通信


		#region Hardware Status Monitor

        /// <summary>
        /// メモリの変更
        /// NOTE：Memory iのRestoreボタンからだけではなく、
        /// 直接メモリーIDを変更(例：GPI制御)する場合も、このメソッドを使用します。
        /// このメソッドからPresetLoadメソッドが呼ばれます。
        /// </summary>
        public bool ChangeMemory(int nMemoryNo, bool bConfirm, bool bAsyncLoadParam, bool bSend)
        {
            // Returns false only when the confirmation is refused. Every other path, including a
            // call with bConfirm false, returns true.
            bool bCurrentMemoryChanged = false;

            if (bConfirm == true)
            {
                //確認メッセージの作成
                string sTrashEditingData = Resources.DOC_MES_TRASH_EDITINGDATA + "\n";
                // The change-safe line is added only while change-safe is enabled, warning that
                // the switch bypasses it.
                if (DataStatic.Instance.IsChangeSafeEnabled)
                {
                    sTrashEditingData = sTrashEditingData + Resources.DOC_MES_WITHOUT_CHANGESAFE + "\n";
                }
                sTrashEditingData = sTrashEditingData + Resources.DOC_MES_AREYOUSURE_Q;

                MessageBoxResult nResult = MessageBox.Show(this._MainWindow, sTrashEditingData, Resources.PRODUCT_NAME, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (nResult != MessageBoxResult.OK)
                {
                    // 編集中のメモリー番号に、フォーカスを戻す
                    this._MainWindow.Focus();
                    // On refusal nothing changes: the memory number and the parameters stay as
                    // they are.
                    return bCurrentMemoryChanged;
                }
            }

			bCurrentMemoryChanged = true;
            // 現在のメモリー番号を変更

            if (DataStatic.CurrentMemoryNo != nMemoryNo)
            {
                // The flag is set only when the number actually changes. For example, switching
                // from 3 to 5 sets it, while reloading memory 3 does not.
                this.IsModified = true;       // 現在のメモリー番号に変化があれば、変更Flagを立てる
            }
            // bSend is passed through: QueryEditEnd passes true, and FinishingFileLoad passes
            // false.
            DataStatic.SetCurrentMemoryNo(nMemoryNo, bSend);

            // Memory切り替えとパラメータ読み込みを同期実行
            if (bAsyncLoadParam == false)
            {
                //Memory切り替え
                this.LoadMemoryToDataParam(nMemoryNo, false);
            }
            // Memory切り替えとパラメータ読み込みを非同期実行
            else
            {
                // Memory読み込みをスケジュリングして、非同期実行
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<int, bool>(this.LoadMemoryToDataParamAsync), nMemoryNo, false);
            }

            // Once past the confirmation this is always true, even when the load is only scheduled
            // and has not yet run.
            return bCurrentMemoryChanged;
        }


        /// <summary>
        /// メモリー読み込みを実行
        /// </summary>
        private void LoadMemoryToDataParam( int nMemoryNo, bool bReloadAll )
        {
            // ここは重い処理なので、カーソルを変更しておく。
            using (new ChangeCursor(Cursors.Wait))
            {
                // The current change-safe state is passed to the load. The wait cursor is restored
                // when the using block disposes it, even if the load throws.
                DataParam.Instance.PresetLoad(nMemoryNo, bReloadAll, DataStatic.Instance.IsChangeSafeEnabled);
            }
        }


        /// <summary>
        /// メモリー読み込みを実行（SwitchFunc用）
        /// </summary>
        private void LoadMemoryToDataParamAsync(int nMemoryNo, bool bReloadAll)
        {
            // Used for dispatcher-posted loads, where an exception is logged instead of escaping
            // to the dispatcher.
            try
            {
                this.LoadMemoryToDataParam(nMemoryNo, bReloadAll);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>
        /// 指定したメモリーへ上書きを行う
        /// </summary>
        public bool StoreToMemory(int nMemoryNo, bool bConfirm)
        {
            string sExeName = Path.GetFileNameWithoutExtension(ProfileHelper.GetAppPath());

            // Storing into the current memory is refused when nothing is being edited; it returns
            // false with no prompt.
            if (DataStatic.CurrentMemoryNo == nMemoryNo)
            {
                DataParam wkdbParam = DataParam.Instance;

                if (wkdbParam.IsEditing == false)
                {             // 編集モードでなければ、Stored してもメリットはないので有効にしない。
                    return false;
                }
            }

            // 別のメモリーへの保存の場合は True
            bool bOnlyStored = false;
            // True when storing into a different memory, which later triggers the change-safe
            // refresh.
            if (DataStatic.CurrentMemoryNo != nMemoryNo)
            {
                bOnlyStored = true;
            }

            if (bConfirm)
            {
                // The target memory number is placed into the message, and anything but OK aborts
                // before any data changes.
                MessageBoxResult nResult = MessageBox.Show(this._MainWindow, string.Format(Resources.DOC_MES_STOREMEMORY + "\n" + Resources.DOC_MES_AREYOUSURE_Q, nMemoryNo), Resources.PRODUCT_NAME, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (nResult != MessageBoxResult.OK)
                {
                    return false;
                }
            }

            // The unit's pending edits are flushed to the work area before storing, so the store
            // includes them.
            CurrentDataWriteToWorkArea();

            // The target becomes the current memory, without sending.
            DataStatic.SetCurrentMemoryNo(nMemoryNo, false);

            // this saves memory.
            DataParam.Instance.Store(nMemoryNo, DateTime.Now.ToFileTimeUtc());

            if (bOnlyStored)
            {
                // Change-safe targets are refreshed only when another memory was written.
                this.Unit.SetChangeSafeTargetFlag();
            }

            // Memory contents are part of the saved document, so the document is marked modified.
            this.IsModified = true;

            return true;
        }

        #endregion Hardware Status Monitor


        #region Connection Control

        /// <summary>
        /// ネットワークの状態を通知
        /// </summary>
		private void NotifyUnitConnectStateAsync(ConnectState nNewConnectState)
		{
			try
			{
				// Posted by EndConnect; any exception is logged because it runs from the
				// dispatcher queue.
				DataDynamic.Instance.SetConnectState( nNewConnectState );
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}


        /// <summary>
        /// 切断の準備
        /// </summary>
        public void PrepareToPendingEndConnect(Action<bool> dlgPostAction, bool withoutConfirm)
		{
			// Reset on every call, then set only while the TCP edit channel reports connected.
			this._IsPendingEndConnect = false;
			if ( TcpNetworkManager.GetInstance().EditCommProc.Connected )
			{
				// ----- pendPass -----
				this._IsPendingEndConnect = true;
			}

			// Only while pending does it post the follow-up, which is usually CloseAsync, with
			// withoutConfirm as its argument at Normal priority.
			if ( ( this._IsPendingEndConnect ) && (dlgPostAction != null) )
				this.MainWindow.Dispatcher.BeginInvoke( dlgPostAction, DispatcherPriority.Normal, withoutConfirm );
		}


        /// <summary>
        /// 切断を行う（フォアグラウンド処理）
        /// </summary>
        public void EndConnect()
        {
            // The reconnect timer is closed before the state is changed to offline.
            this._ReconnectTimeoutTimer.Close();
            // Sets offline immediately, which also makes Connected false for the rest of Close.
            DataDynamic.Instance.SetConnectState(ConnectState.Offline);

            if (this.Unit != null)
            {
                // When a unit exists, the same offline state is set again from a posted call after
                // the current dispatcher work finishes.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<ConnectState>(this.NotifyUnitConnectStateAsync), ConnectState.Offline);
            }

        }


        #endregion Connection Control

    }
}
