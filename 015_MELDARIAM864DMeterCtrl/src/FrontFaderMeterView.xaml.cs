/*
 * Draws an LED bar meter by lighting a prefix of the Path shapes on m_LEDCanvas. Each time the
 * DataContext changes, LevelPos is bound one-way to the context's Level through
 * FrontFaderMeterLevelPosConverter. NotifyOnTargetUpdated makes every new value raise
 * TargetUpdated, which redraws the meter, so the LED count is refreshed whenever Level changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Data;
using System;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MeterCtrl
{
    /// <summary>
    /// FrontFaderMeterView.xaml の相互作用ロジック
    /// </summary>
    public partial class FrontFaderMeterView : UserControl
    {
        #region dependency property
        public static readonly DependencyProperty LevelPosProperty =
                    DependencyProperty.Register( "LevelPos", typeof( Int32 ), typeof(MeterViewModel) );
        #endregion

        public FrontFaderMeterView()
        {
            InitializeComponent();

            this.DataContextChanged += new DependencyPropertyChangedEventHandler( MeterView_DataContextChanged );
            this.TargetUpdated += new EventHandler<DataTransferEventArgs>( MeterView_TargetUpdated );
        }
    
        /// <summary>
        /// Read-only from code. The value arrives only through the binding set in
        /// MeterView_DataContextChanged.
        /// </summary>
        public int LevelPos
        {
            get { return Convert.ToInt32( GetValue( LevelPosProperty ) ); }
        }

        #region How to operation bindings


        #region DataContextChanged
        private void MeterView_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            try
            {
                // A new binding is created on each DataContext change and replaces the previous
                // one on LevelPosProperty.
                Binding binding = new Binding( "Level" );
                binding.Mode = BindingMode.OneWay;
                // Without this flag TargetUpdated would not fire, and DrawMeter would never run.
                binding.NotifyOnTargetUpdated = true;
                binding.Converter = new FrontFaderMeterLevelPosConverter();
                binding.Source = DataContext;
                BindingOperations.SetBinding( this, LevelPosProperty, binding );
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog( ex );
                throw ex;
            }
        }
        #endregion

        #region TargetUpdated
        private void MeterView_TargetUpdated( object sender, DataTransferEventArgs e )
        {
            // LevelPosが変更された
            if (e.Property.Name == LevelPosProperty.Name)
            {
                DrawMeter();
            }
        }
        #endregion

        #endregion

        // メーターを各LEDの集合から描画する
        private void DrawMeter()
        {
            // Starts at 1, so the first i children in canvas order are lit when LevelPos is i. A
            // LevelPos of 0 leaves every LED gray.
            int i = 1;
            Brush fill;
            // The foreach casts each child to Path, so any other kind of element in m_LEDCanvas
            // throws InvalidCastException.
            foreach (Path p in m_LEDCanvas.Children)
            {
                // 色の設定 頂点だけ違う色
                fill = Brushes.LightGreen;
                // Only the last child gets the salmon color, and only while it is lit.
                if (m_LEDCanvas.Children.IndexOf(p) == m_LEDCanvas.Children.Count - 1)
                {
                    fill = Brushes.LightSalmon;
                }

                // 色ON/OFF
                p.Fill = (i <= LevelPos) ? fill : Brushes.Gray;
                i++;
            }
        }      
    
    }
}
