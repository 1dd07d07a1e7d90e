/*
 * View model for the name settings dialog. The constructor gathers name data for the unit title,
 * each line source and the mono input, stereo input, mono output and record output channels,
 * wrapping each in a child view model. Edits made through NameText and the children are handed to
 * DataStatic by OKExecute, in the same order the lists were built. CanOKExecute refuses when user
 * levels are on and the config security level exceeds the logon level. OnDispose disposes every
 * child view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 名称設定画面ViewModel
    /// </summary>
    public class UnitNameSettingViewModel : ViewModelBase, ISettingViewModel
    {
        /// <summary>
        /// Unit title name object from DataStatic.GetUnitNameObj(true). NameText reads and writes
        /// it directly, and OKExecute passes it back through SetUnitNameObj. It is set to null on
        /// disposal.
        /// </summary>
        private NameDataObj _UnitNameDataObj;

        #region List

        /// <summary>
        /// Each list holds one child per item of its enumeration and is filled in the constructor.
        /// The getters return these same instances, which OKExecute and OnDispose both walk.
        /// </summary>
        private ObservableCollection<LineSrcNameSettingViewModel> _LineSourceViewModels = new ObservableCollection<LineSrcNameSettingViewModel>();
        private ObservableCollection<ChNameLabelViewModel> _MonoInViewModels = new ObservableCollection<ChNameLabelViewModel>();
        private ObservableCollection<ChNameLabelViewModel> _StereoInViewModels = new ObservableCollection<ChNameLabelViewModel>();
        private ObservableCollection<ChNameLabelViewModel> _MonoOutViewModels = new ObservableCollection<ChNameLabelViewModel>();
        private ObservableCollection<ChNameLabelViewModel> _RecOutViewModels = new ObservableCollection<ChNameLabelViewModel>();

        #endregion
        

        /// <summary>
        /// All lists are built eagerly. If any enumeration or child constructor throws, the error
        /// is logged and rethrown, so construction fails as a whole.
        /// </summary>
        public UnitNameSettingViewModel()
        {
            try
            {
                //----- ﾀｲﾄﾙ名称ｺｰﾋﾟｰ
                _UnitNameDataObj = DataStatic.Instance.GetUnitNameObj(true);

                //----- 〔ﾗｲﾝﾆｭｰｽ〕
                foreach (LineSourceInfo x in LineSourceInfo.LineSourceInfoEnumeration())
                {
                    _LineSourceViewModels.Add(new LineSrcNameSettingViewModel(x, true));
                }

                //----- 〔ﾌﾘｯﾄﾞﾓﾉ〕
                foreach (ChannelInfo x in ChannelInfo.ChannelInfoEnumeration(ChKind.MonoInput))
                {
                    // Channel lists are filtered by ChKind, so each list holds only one kind of
                    // channel, in the order ChannelInfo.ChannelInfoEnumeration yields them.
                    _MonoInViewModels.Add(new ChNameLabelViewModel(x, true));
                }

                //----- 〔ﾌﾘｯﾄﾞｽﾃﾚｵ〕
                foreach (ChannelInfo x in ChannelInfo.ChannelInfoEnumeration(ChKind.StereoInput))
                {
                    _StereoInViewModels.Add(new ChNameLabelViewModel(x, true));
                }

                //----- 〔ｱｻｲﾝﾓﾉ〕
                foreach (ChannelInfo x in ChannelInfo.ChannelInfoEnumeration(ChKind.MonoOutput))
                {
                    _MonoOutViewModels.Add(new ChNameLabelViewModel(x, true));
                }

                //----- 〔ﾚｺｰﾄﾞ〕
                foreach (ChannelInfo x in ChannelInfo.ChannelInfoEnumeration(ChKind.RecOutput))
                {
                    _RecOutViewModels.Add(new ChNameLabelViewModel(x, true));
                }



            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// 破棄操作
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            // Children are disposed only on an explicit dispose and only while _IsDisposed is
            // false; the base class call below runs either way.
            if (!_IsDisposed)
            {
                if (bDisposing)
                {
                    //マネージリソース破棄
                    _UnitNameDataObj = null;

                    // Because the name object was just cleared, NameText must not be used after
                    // disposal, since both its getter and setter dereference it.
                    foreach (LineSrcNameSettingViewModel x in _LineSourceViewModels)
                    {
                        x.Dispose();
                    }

                    foreach (ChNameLabelViewModel x in MonoInViewModels)
                    {
                        x.Dispose();
                    }

                    foreach (ChNameLabelViewModel x in StereoInViewModels)
                    {
                        x.Dispose();
                    }

                    foreach (ChNameLabelViewModel x in MonoOutViewModels)
                    {
                        x.Dispose();
                    }

                    foreach (ChNameLabelViewModel x in RecOutViewModels)
                    {
                        x.Dispose();
                    }
                }

            }
            // Called whether or not this instance was already disposed.
            base.OnDispose(bDisposing);
        }

        #region Properties

        /// <summary>
        /// Title of this dialog, read from localized resources on each get.
        /// </summary>
        public string ViewName
        {
            get
            {
                return Properties.Resources.NAME_SETTING_TITLE;
            }
        }
        /// <summary>
        /// The setter writes straight into the held name object and raises a change notification;
        /// no validation or length check is applied here.
        /// </summary>
        public string NameText
        {
            get
            {
                return _UnitNameDataObj.NameText;
            }
            set
            {
                _UnitNameDataObj.NameText = value;
                // The notification name must match the property name for bound controls to
                // refresh.
                this.OnPropertyChanged("NameText");
            }
        }
        public ObservableCollection<LineSrcNameSettingViewModel> LineSourceViewModels
        {
            get
            {
                return _LineSourceViewModels;
            }
        }
        public ObservableCollection<ChNameLabelViewModel> MonoInViewModels
        {
            get
            {
                return _MonoInViewModels;
            }
        }
        public ObservableCollection<ChNameLabelViewModel> StereoInViewModels
        {
            get
            {
                return _StereoInViewModels;
            }
        }
        public ObservableCollection<ChNameLabelViewModel> MonoOutViewModels
        {
            get
            {
                return _MonoOutViewModels;
            }
        }
        public ObservableCollection<ChNameLabelViewModel> RecOutViewModels
        {
            get
            {
                return _RecOutViewModels;
            }
        }
        #endregion
      
        /// <summary>
        /// OK操作処理
        /// </summary>
        public void OKExecute()
        {
            //----- ﾀｲﾄﾙ名称ｺﾋﾟｰ
            DataStatic.Instance.SetUnitNameObj(_UnitNameDataObj);

            //----- 〔ﾗｲﾝﾆｭｰｽ〕
            foreach (LineSrcNameSettingViewModel x in _LineSourceViewModels)
            {
                // OKExecute writes the unit name first and then each list in construction order,
                // without checking CanOKExecute itself. Each child pairs its LineInfo key with its
                // DataObj, so the name is stored under the line source it came from.
                DataStatic.Instance.SetLineSrcNameObj(x.LineInfo, x.DataObj);
            }

            //----- 〔ﾌﾘｯﾄﾞﾓﾉ〕
            foreach (ChNameLabelViewModel x in MonoInViewModels)
            {
                // Channel names for all four channel kinds are stored by ChInfo through the same
                // SetChNameObj call.
                DataStatic.Instance.SetChNameObj(x.ChInfo, x.DataObj);
            }

            //----- 〔ﾌﾘｯﾄﾞｽﾃﾚｵ〕
            foreach (ChNameLabelViewModel x in StereoInViewModels)
            {
                DataStatic.Instance.SetChNameObj(x.ChInfo, x.DataObj);
            }

            //----- 〔ｱｻｲﾝﾓﾉ〕
            foreach (ChNameLabelViewModel x in MonoOutViewModels)
            {
                DataStatic.Instance.SetChNameObj(x.ChInfo, x.DataObj);
            }

            //----- 〔ﾚｺｰﾄﾞ〕
            foreach (ChNameLabelViewModel x in RecOutViewModels)
            {
                DataStatic.Instance.SetChNameObj(x.ChInfo, x.DataObj);
            }
        }

        /// <summary>
        /// OK操作可能
        /// </summary>
        /// <returns>操作可能=true</returns>
        public bool CanOKExecute()
        {
            // OK is refused only when user levels are enabled and the required config level is
            // higher than the logon level. For example, required 3 with logon 3 passes but logon 2
            // fails; with user levels off it is always allowed.
            if (DataStatic.Instance.IsUserLevelOn() &&
                DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) > DataDynamic.UserLogonLevel)
            {//ｾｷｭﾘﾃｨﾚﾍﾞﾙが設定ﾚﾍﾞﾙ以上
                return false;
            }
            return true;
        }

    }
}
