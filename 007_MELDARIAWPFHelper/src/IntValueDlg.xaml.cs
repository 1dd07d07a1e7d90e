/*
 * A modal prompt for one integer. The constructor fills the caption, label, initial text and
 * bounds. The text-change handler enables OK only while the text parses to a number within
 * Min..Max inclusive. The OK handler stores that number in Value and sets DialogResult true before
 * closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace MELDARIA.WPFHelper
{
	/// <summary>
	/// Interaction logic for IntValueDlg.xaml
	/// </summary>
	public partial class IntValueDlg : Window
	{
		public IntValueDlg(string sCaption, string sTitle, int nInitialValue, int nMinValue, int nMaxValue)
		{
			try
			{
				InitializeComponent();

				this.Title = sCaption;
				m_lblTitle.Content = sTitle;
				this.Min = nMinValue;
				this.Max = nMaxValue;

				// Selecting the whole initial text lets the first keystroke replace it.
				m_txtValue.Text = nInitialValue.ToString();
				m_txtValue.SelectAll();
				m_txtValue.Focus();

				m_btnOK.Content = Properties.Resources.OK;
				m_btnCancel.Content = Properties.Resources.CANCEL;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public int Value { get; private set; }

		public int Min { get; private set; }

		public int Max { get; private set; }

		private void m_txtValue_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				bool bEnable = false;
				int nValue = 0;
				if (int.TryParse(m_txtValue.Text, out nValue))
				{
					// With Min 1 and Max 10, "10" enables OK, while "11" or "abc" disables it.
					if (nValue >= this.Min && nValue <= this.Max)
					{
						bEnable = true;
					}
				}

				m_btnOK.IsEnabled = bEnable;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void m_btnOK_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// OK is enabled only for text that passed the range check, and Close runs even if
				// this conversion throws.
				this.Value = Convert.ToInt32(m_txtValue.Text);
				this.DialogResult = true;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
			finally
			{
				this.Close();
			}
		}

	}
}
