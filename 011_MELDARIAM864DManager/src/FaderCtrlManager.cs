/*
 * Exposes a fader data object through three view models: box, sub area and module. It implements
 * ISPViewManager directly, with no shared base class. Each view model is built from the same
 * FaderDataObj on first read and then cached, so every view edits one object. Channel kind and
 * channel number are read from that object's BoxEntity on every access.
 */
using System;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    public class FaderCtrlManager : ISPViewManager
    {
        /// <summary>
        /// Caches for the three view models. Each is null until its property is first read.
        /// </summary>
        protected IBoxViewModel _BoxViewModel = null;
        protected ISubViewModel _SubViewModel = null;
        protected IContentsViewModel _ContentsViewModel = null;

        #region public property

        /// <summary>
        /// データオブジェクトを取得または設定します.
        /// </summary>
        public FaderDataObj DataObj { get; private set; } = null;

        /// <summary>
        /// Nothing is cached here: each read goes through DataObj.BoxEntity. The constructor stores
        /// objData without checking it, so a null DataObj only fails at this point.
        /// </summary>
        public ChKind ChKind { get { return DataObj.BoxEntity.ChKind; } }

        public int Channel { get { return DataObj.BoxEntity.Channel; } }

        /// <summary>
        /// BOXデータを返します.
        /// </summary>
        public IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    // Box, sub and module view models all receive the same DataObj instance, so a
                    // change made through one is seen by the others.
                    _BoxViewModel = new FaderCtrl.FaderBoxViewModel(DataObj);
                }
                return _BoxViewModel;
            }
        }

        /// <summary>
        /// サブ領域のViewModelを返します
        /// </summary>
        public ISubViewModel SubViewModel
        {
            get
            {
                if (_SubViewModel == null)
                {
                    _SubViewModel = new FaderCtrl.FaderSubViewModel(DataObj);
                }
                return _SubViewModel;
            }
        }

        /// <summary>
        /// DataModuleViewModelを返します
        /// </summary>
        public IContentsViewModel ContentsViewModel
        {
            get
            {
                if (_ContentsViewModel == null)
                {
                    _ContentsViewModel = new FaderCtrl.FaderModuleViewModel(DataObj);
                }
                return _ContentsViewModel;
            }
        }

        #endregion public property

        #region constructor

        public FaderCtrlManager(FaderDataObj objData)
        {
            try
            {
                DataObj = objData;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion constructor
    }
}
