/*
 * Holds which main view kind is shown, starting at Flow, and raises ViewKind change notifications
 * so bound views can follow.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    ///コンテンツビューの表示状態を属性で管理するモデルクラス.
    ///M8のViewKindStatusModelとの相違点はデータのやり取りのみ打ち切りで保持情報は保護する.
    ///保存, 開くでの有線チャンネルへの影響を打ち消すため.
    /// <para>NOTIFY: IMPLEMENTED (DO NOT REMOVE OR CHANGE THIS COMMENT)</para>
    /// </summary>
    public class MainViewKindStatusObj : DataModelBase
    {
        private MainViewKind _ViewKind;
        
        public MainViewKindStatusObj()
        {
            try
            {
                this._ViewKind = MainViewKind.Flow;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        public MainViewKind ViewKind
        {
            get { return this._ViewKind; }
            // Notifies on every assignment, even when the value does not change, so bound views
            // refresh each time.
            set
            {
                this._ViewKind = value;
                this.OnNotifyPropertyChanged("ViewKind");
            }
        }
    }
}
