/*
 * Holds four on/off layer selections for one memory number and raises property-change
 * notifications so bound views refresh. Each layer setter announces its own name and also
 * IsLayerSet, because IsLayerSet is computed from the four flags and has no backing field. SetData
 * writes all four fields in one step and then raises the five notifications once, rather than
 * going through the individual setters. Clone uses a private copy constructor that takes the
 * memory number and replays the flags through SetData.
 */
using System;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    //--------------------------------
    /// <summary>
    /// チェンジセーフ レイヤー データオブジェクト
    /// </summary>
    public class ChangeSafeLayerDataObj : DataModelBase, ICloneable
    {
        #region 変数定義

        /// <summary>
        /// Backing fields for the four layer flags; they change either through the matching
        /// property setter or all together through SetData, and start out false.
        /// </summary>
        private bool _Layer1;

        private bool _Layer2;

        private bool _Layer3;

        private bool _Layer4;

        #endregion

        #region 構築/破棄

        //-----------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nMemoryNo">メモリ番号</param>
        public ChangeSafeLayerDataObj(int nMemoryNo)
        {
            try
            {
                // MemoryNo has a private setter and only the two constructors assign it, so it
                // stays fixed for the life of the object.
                MemoryNo = nMemoryNo;
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        //-----------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="org">クローン元</param>
        private ChangeSafeLayerDataObj(ChangeSafeLayerDataObj org)
        {
            try
            {
                MemoryNo = org.MemoryNo;

                // The flags are copied through SetData, so the new object raises the same
                // notifications as any bulk update.
                SetData(org.Layer1, org.Layer2, org.Layer3, org.Layer4);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// メモリ番号
        /// </summary>
        public int MemoryNo
        {
            get;
            private set;
        }

        /// <summary>
        /// レイヤー1
        /// </summary>
        public bool Layer1
        {
            get
            {
                return _Layer1;
            }
            set
            {
                _Layer1 = value;

                OnNotifyPropertyChanged("Layer1");
                // IsLayerSet is derived from this flag, so it is announced too; otherwise a view
                // bound to IsLayerSet would keep its old value.
                OnNotifyPropertyChanged("IsLayerSet");
            }
        }

        /// <summary>
        /// レイヤー2
        /// </summary>
        public bool Layer2
        {
            get
            {
                return _Layer2;
            }
            set
            {
                _Layer2 = value;

                OnNotifyPropertyChanged("Layer2");
                OnNotifyPropertyChanged("IsLayerSet");
            }
        }

        /// <summary>
        /// レイヤー3
        /// </summary>
        public bool Layer3
        {
            get
            {
                return _Layer3;
            }
            set
            {
                _Layer3 = value;

                OnNotifyPropertyChanged("Layer3");
                OnNotifyPropertyChanged("IsLayerSet");
            }
        }

        /// <summary>
        /// レイヤー4
        /// </summary>
        public bool Layer4
        {
            get
            {
                return _Layer4;
            }

            set
            {
                _Layer4 = value;

                OnNotifyPropertyChanged("Layer4");
                OnNotifyPropertyChanged("IsLayerSet");
            }
        }

        /// <summary>
        /// レイヤー設定されているか
        /// </summary>
        public bool IsLayerSet
        {
            get
            {
                // True when at least one layer is on: Layer1 false and Layer3 true gives true,
                // while all four false gives false.
                if(Layer1 || Layer2 || Layer3 || Layer4)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region データ操作

        //-----------
        /// <summary>
        /// データを設定する
        /// </summary>
        /// <param name="bLayer1">レイヤー1</param>
        /// <param name="bLayer2">レイヤー2</param>
        /// <param name="bLayer3">レイヤー3</param>
        /// <param name="bLayer4">レイヤー4</param>
        public void SetData(bool bLayer1, bool bLayer2, bool bLayer3, bool bLayer4)
        {
            // Fields are assigned directly instead of through the properties, so each name is
            // announced only once, after all four values are in place; IsLayerSet comes last
            // because it reads all four.
            _Layer1 = bLayer1;
            _Layer2 = bLayer2;
            _Layer3 = bLayer3;
            _Layer4 = bLayer4;

            OnNotifyPropertyChanged("Layer1");
            OnNotifyPropertyChanged("Layer2");
            OnNotifyPropertyChanged("Layer3");
            OnNotifyPropertyChanged("Layer4");
            OnNotifyPropertyChanged("IsLayerSet");

        }
        #endregion

        #region ICloneable メンバ

        //-----------
        /// <summary>
        /// オブジェクト複製
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public object Clone()
        {
            // The clone receives only the memory number and four booleans, so changes to it do not
            // affect this object.
            return new ChangeSafeLayerDataObj(this);
        }

        #endregion
    }
}
