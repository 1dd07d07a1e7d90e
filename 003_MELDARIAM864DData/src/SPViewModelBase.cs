/*
 * Base view model for SP windows that forwards changes from a box data model, and from the box's
 * ActiveExpressionObj, to the view. The constructor records the BoxEntity and subscribes to the
 * active object and to the data model, and the finalizer removes those subscriptions. Each
 * data-model property name is raised again under the same name, and ProtectionLevel also refreshes
 * IsProtected and IsEnabledCtrl.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// SPWindow要素のViewModelのベースクラス
	/// </summary>
	public abstract class SPViewModelBase : ViewModelBase, IActiveExpressionViewModel
	{
		#region フィールド
		protected readonly IBoxDataObjBase _data;
		private ActiveExpressionObj _ActiveObj = null;

		#endregion

		#region コンストラクタ
		/// <summary>
				/// コンストラクタ
		/// </summary>
		/// <param name="objData">データModel</param>
		public SPViewModelBase(IBoxDataObjBase objData) {
			try {
				// BoxEntity must be set before ActiveObj is first read, because the getter uses it
				// to fetch the active object; objData is dereferenced here, so it must not be
				// null.
				this.BoxEntity = objData.BoxEntity;
				// プロパティ変更通知をセットする
				this.ActiveObj.PropertyChanged += new PropertyChangedEventHandler(objActive_PropertyChanged);
				this._data = objData;
				if (this._data != null) {
					this._data.PropertyChanged += new PropertyChangedEventHandler(this.DataModel_NotifyPropertyChanged);
				}
			} catch (Exception e) {
				LoggingHelper.ErrorLog(e);
				throw e;
			}
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~SPViewModelBase() {
			if (this.BoxEntity != null) {
				this.BoxEntity = null;
			}
			// プロパティ変更通知を解除する
			this.ActiveObj.PropertyChanged -= new PropertyChangedEventHandler(objActive_PropertyChanged);
			this._ActiveObj = null;
			if (this._data != null) {
				this._data.PropertyChanged -= new PropertyChangedEventHandler(this.DataModel_NotifyPropertyChanged);
			}
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// このインスタンスに紐づくBoxEntityオブジェクトを返します
		/// </summary>
		public BoxEntity BoxEntity { get; private set; }

		/// <summary>
		/// 入出力系統を取得します
		/// </summary>
		public ChKind ChKind { get { return this.BoxEntity.ChKind; } }
		/// <summary>
		/// チャンネルを取得します
		/// </summary>
		public int Channel { get { return this.BoxEntity.Channel; } }
		/// <summary>
		/// ボックスの種類を取得します
		/// </summary>
		public BoxType BoxType { get { return this.BoxEntity.BoxType; } }
		/// <summary>
		/// ユーザから見えるビュー名を取得します
		/// </summary>
		public virtual string ViewName {
			// Returns "NoBox" when BoxEntity is null, and otherwise the name of the box type.
			get { return this.BoxEntity == null ? "NoBox" : this.BoxEntity.BoxType.ToString(); }
		}

		/// <summary>
		/// ActiveExpressionObjオブジェクトを取得します
		/// </summary>
		public ActiveExpressionObj ActiveObj {
			get {
				if (this._ActiveObj == null) {
					// Fetched from DataDynamic.Instance on first access and cached afterwards,
					// until the finalizer clears it.
					this._ActiveObj = DataDynamic.Instance.GetActiveDataObj(this.BoxEntity);
				}
				return this._ActiveObj;
			}
		}

		/// <summary>
		/// 各SPWindowが装飾として表示する「アクティブ表示」モードであるか
		/// </summary>
		public bool IsActive {
			get {
				return this.ActiveObj.IsActive;
			}
		}

		/// <summary>
		/// SPWindowが操作可能であるか
		/// </summary>
		public bool IsEnabledCtrl {
			get {
				// Controls are enabled exactly when the data model is not protected.
				return !this._data.IsProtected;
			}
		}

		/// <summary>
		/// プロテクト中であるかを返す。
		/// プロパティエディタボタンの動作に利用する。
		/// </summary>
		public bool IsProtected { get { return this._data.IsProtected; } }
		#endregion

		#region イベントハンドラ

		/// <summary>
		/// 当オブジェクトで保存するデータオブジェクトの
		/// プロパティ変更通知の通知先
		/// </summary>
		public virtual void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e) {
			try {
				// Each data-model property name is raised unchanged on this view model, so
				// bindings to a property of the same name here refresh.
				this.OnPropertyChanged(e.PropertyName);
				if (e.PropertyName == "ProtectionLevel") {
					this.OnPropertyChanged("IsProtected");
					this.OnPropertyChanged("IsEnabledCtrl");
				}
			} catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// プロパティの変更通知
		/// </summary>
		public virtual void objActive_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			try {
				// Only IsActive is relayed from the active object; its other property changes are
				// ignored.
				if (e.PropertyName == "IsActive") {
					this.OnPropertyChanged("IsActive");
				}
			} catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion
	}

}
