/*
 * Panel view model for one ARC point, extending the PEQ panel with a button that returns the point
 * to its default parameters. Whether the button is enabled combines three things: the point's
 * protect flag, a delegate from the owner that reports whether the adjust status allows
 * defaulting, and whether the point is already at its default.
 */
using System;
using MELDARIA.MVVMHelper;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.PEQCtrl;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARCパネルビューモデルクラス
    /// </summary>
    public class ARCPanelViewModel : PEQPanelViewModel
    {
        private ICommand _PointDefaultBtnCmd;

        /// <summary>
        /// The delegate is supplied by the creator and called on every CanExecute query. It is
        /// called without a null check, so a delegate must be passed.
        /// </summary>
        private Func<bool> _dlgCanDefaultAdjustStatus;

        /// <summary>
        /// ARCパネルビューモデルコンストラクタ
        /// </summary>
        public ARCPanelViewModel(ARCPointDataObj objData, Func<bool> dlgCanDefaultAdjustStatus)
            : base(objData)
        {
            try
            {
                _dlgCanDefaultAdjustStatus = dlgCanDefaultAdjustStatus;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ

        /// <summary>
        /// データオブジェクト
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        private ARCPointDataObj DataObj
        {
            get
            {
                return this.EQDataObj as ARCPointDataObj;
            }
        }

        #endregion

        #region コマンド

        /// <summary>
        /// 初期値ボタンコマンド
        /// </summary>

        public ICommand PointDefaultBtnCmd
        {
            get
            {
                if (_PointDefaultBtnCmd == null)
                {
                    _PointDefaultBtnCmd = new DelegateCommand(PointDefaultBtnExecute, PointDefaultBtnCanExecute);
                }
                return _PointDefaultBtnCmd;
            }
        }

        /// <summary>
        /// 初期値ボタンハンドラー
        /// </summary>
        /// <remarks></remarks>
        private void PointDefaultBtnExecute()
        {
            DataObj.AdjustDefault();
        }

        /// <summary>
        /// 初期値ボタン活性制御ハンドラー
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool PointDefaultBtnCanExecute()
        {
            // A protected point is disabled before the owner's delegate is called.
            if (DataObj.IsProtected)
            {
                return false;
            }
            if (_dlgCanDefaultAdjustStatus())
            {
                // A point already at its default parameters gives false, so the button is enabled
                // only when defaulting would change something.
                if (DataObj.IsDefaultParameter == false)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
