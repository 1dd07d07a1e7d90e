/*
 * Code-behind for the EQ window view. After the components are built, each visibility change
 * queues a call that passes the inner graph element m_GraphWnd to the view model's
 * SetGraphRectCmd.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MELDARIA.M864D.EQCtrl.Properties;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// EQWndView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EQWndView
    {
        #region 생성자 / 소멸자

        /// <summary> 생성자 </summary>
        public EQWndView()
        {
            try
            {
                this.InitializeComponent();

                this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.EQWndView_IsVisibleChanged);
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        #endregion

        #region 메서드

        /// <summary> IsVisible 속성이 변경되었을 경우, SetGraphRectCmd 커맨드를 수행한다. </summary>
        /// <param name="sender">이벤트 송신자</param>
        /// <param name="e">이벤트 인수</param>
        void EQWndView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Queued at Loaded priority, so it runs after pending layout and render work for
                // the visibility change.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A DataContext that is null or of another type is skipped. The command runs
                    // on both show and hide.
                    GraphWndViewModelBase objModel = this.DataContext as GraphWndViewModelBase;
                    if (objModel != null)
                        objModel.SetGraphRectCmd.Execute(this.m_GraphWnd);
                }), DispatcherPriority.Loaded);
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        #endregion
    }
}
