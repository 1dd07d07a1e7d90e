using System;
using System.Windows;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.UsabilityHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// グラフ上でドラッグして周波数・ゲインを変える EQ ポイント
    /// </summary>
    public class EQPointViewModel : EQPointViewModelBase
    {
        private ICommand _OpeCommand;

        public EQPointViewModel(EQPointDataObj objData, GraphWndManager manGraphWnd)
            : base(objData, manGraphWnd)
        {
        }

        public ICommand OpeCommand
        {
            get
            {
                // Created on first access, one command per point.
                if (_OpeCommand == null)
                    _OpeCommand = new OperationCommand(this);
                return _OpeCommand;
            }
        }

        public void DoOperation(InputEventOperationCommandParam param)
        {
            try
            {
                // Calls without a parameter or input manager are ignored.
                if (param == null || param.IEManager == null)
                    return;

                InputEventManager manInput = param.IEManager.InputEventManager;
                switch (param.OperationKind)
                {
                    case OperationKind.Begin:
                        // 押したポイントをアクティブにしてキャプチャ
                        DataObj.IsActive = true;
                        manInput.DoCapture(param.Args);
                        break;
                    case OperationKind.Now:
                        // Moves only while this input is captured, so move events after release do
                        // nothing.
                        if (manInput.IsCaptured(param.Args))
                        {
                            // 押下位置と中心のずれを除いて、ポイントの中心を指の位置へ
                            Point ptDevice = InputDeviceHelper.GetDevicePointRelativeToMainWindow(param.Args);
                            // Example: pressed 3 px right of centre, the offset is (3,0), so the
                            // centre sits 3 px left of the finger and the point does not jump.
                            Vector vOffset = manInput.DeviceDownPointRelativeToThis - manInput.CenterPoint;
                            SetPosRelativeToMainWindow(ptDevice - vOffset);
                        }
                        break;
                    case OperationKind.End:
                        // Releases the capture; the active flag set on Begin stays set.
                        manInput.ReleaseCapture(param.Args);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed, so one bad input event does not propagate into input
                // handling.
                LoggingHelper.ErrorLog(ex);
            }
        }

        private class OperationCommand : ICommand
        {
            private EQPointViewModel _viewModel;

            public OperationCommand(EQPointViewModel viewModel)
            {
                _viewModel = viewModel;
            }

            public bool CanExecute(object parameter)
            {
                return true;
            }

            /// <summary>
            /// CanExecute is always true, so there is nothing to signal and subscriptions are
            /// discarded.
            /// </summary>
            public event EventHandler CanExecuteChanged { add { } remove { } }

            public void Execute(object parameter)
            {
                // Any other parameter type arrives as null and is ignored by DoOperation.
                _viewModel.DoOperation(parameter as InputEventOperationCommandParam);
            }
        }
    }
}
