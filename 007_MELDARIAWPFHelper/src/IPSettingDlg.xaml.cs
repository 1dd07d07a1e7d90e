/*
 * A modal dialog for editing an IPv4 host address, and optionally its subnet mask and default
 * gateway, each shown as four one-octet text boxes. The constructor chosen decides which groups
 * are shown and fills the boxes from the given addresses, and a NIC mask keeps an octet box locked
 * wherever its mask byte is 255. Keystroke filtering, per-box checks and the shared m_lstInvalid
 * list decide whether OK is enabled. An optional list of addresses also blocks a host address
 * equal to any of them. OK parses the visible groups back into the public address properties and
 * closes with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Net;
using System.Collections.Generic;
using MELDARIA.WPFHelper.Properties;
using System.Linq;

namespace MELDARIA.WPFHelper
{
	/// <summary>
	/// Interaction logic for IPSettingDlg.xaml
	/// </summary>
	public partial class IPSettingDlg : Window
	{
		/// <summary>
		/// The four boxes of each group, in octet order, so index 0 is the first octet.
		/// </summary>
		private TextBox[] m_aryHost;
		private TextBox[] m_arySubnet;
		private TextBox[] m_aryDG;

		/// <summary>
		/// Host addresses the entry must not equal; it is set only by the constructor that takes a
		/// list, and stays null otherwise.
		/// </summary>
		private List<IPAddress> m_lstException;
		/// <summary>
		/// The text boxes that currently fail validation, shared by all groups, so a bad box in one
		/// group keeps OK disabled while another group is being edited.
		/// </summary>
		private List<object> m_lstInvalid = new List<object>();

		public IPSettingDlg(IPAddress ipHostAddress, IPAddress ipSubnetMask, IPAddress ipDefaultGW, IPAddress ipNICIPv4Mask)
		{
			try
			{
				this.InitializeComponent();

				this.HostAddress = ipHostAddress;
				this.SubnetMask = ipSubnetMask;
				this.DefaultGW = ipDefaultGW;
				this.NICIPv4Mask = ipNICIPv4Mask;

				m_aryHost = new TextBox[] { this.m_tbHost1, this.m_tbHost2, this.m_tbHost3, this.m_tbHost4 };
				m_arySubnet = new TextBox[] { this.m_tbSubnet1, this.m_tbSubnet2, this.m_tbSubnet3, this.m_tbSubnet4 };
				m_aryDG = new TextBox[] { this.m_tbDG1, this.m_tbDG2, this.m_tbDG3, this.m_tbDG4 };

				// Each address must give at least four bytes, because InitEntries indexes one byte
				// per box.
				IPSettingDlg.InitEntries(m_aryHost, this.HostAddress.GetAddressBytes());
				IPSettingDlg.InitEntries(m_arySubnet, this.SubnetMask.GetAddressBytes());
				IPSettingDlg.InitEntries(m_aryDG, this.DefaultGW.GetAddressBytes());

				byte[] bytes = ipNICIPv4Mask.GetAddressBytes();
				int nCount = 0;
				foreach (TextBox tbHost in m_aryHost)
				{
					if (bytes[nCount] != 255)
					{
						tbHost.IsEnabled = true;
					}
					nCount++;
				}
				//1. IP setting
				foreach (TextBox tbHost in m_aryHost)
				{
					if (tbHost.IsEnabled)
					{
						tbHost.Focus();
						break;
					}
				}
				//2. Windows title bar
				base.Title = WPFHelper.Properties.Resources.IP_SETTING;
				//3. Check box string
				m_chkIsEditGWEnabled.Content = WPFHelper.Properties.Resources.IP_DEFAULTGATEWAY;
				//4. Button string
				m_btnOK.Content = WPFHelper.Properties.Resources.OK;
				m_btnCancel.Content = WPFHelper.Properties.Resources.CANCEL;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public IPSettingDlg(bool bOnlyHostAddress)
		{
			try
			{
				this.InitializeComponent();

				if (bOnlyHostAddress)
					Create();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public IPSettingDlg(bool bOnlyHostAddress, List<IPAddress> lstException)
		{
			try
			{
				this.InitializeComponent();

				m_lstException = lstException;

				if (bOnlyHostAddress)
					Create();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public IPSettingDlg(IPAddress ipHostAddress)
		{
			try
			{
				this.InitializeComponent();

				// This constructor edits only the host address, so SubnetMask and DefaultGW stay
				// null.
				m_grdSubnet.Visibility = Visibility.Hidden;
				m_grdDefaultGW.Visibility = Visibility.Hidden;
				m_chkIsEditGWEnabled.Visibility = Visibility.Hidden;

				this.HostAddress = ipHostAddress;

				m_aryHost = new TextBox[] { this.m_tbHost1, this.m_tbHost2, this.m_tbHost3, this.m_tbHost4 };
				IPSettingDlg.InitEntries(m_aryHost, this.HostAddress.GetAddressBytes());

				//1. IP setting
				foreach (TextBox tbHost in m_aryHost)
				{
					tbHost.IsEnabled = true;
				}
				foreach (TextBox tbHost in m_aryHost)
				{
					if (tbHost.IsEnabled)
					{
						tbHost.Focus();
						break;
					}
				}
				// Runs validation once up front so that OK starts out matching the loaded address.
				CheckEntries(m_aryHost);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public IPAddress HostAddress
		{
			get;
			private set;
		}

		public IPAddress SubnetMask
		{
			get;
			private set;
		}

		public IPAddress DefaultGW
		{
			get;
			private set;
		}

		private IPAddress NICIPv4Mask
		{
			get;
			set;
		}

		#region EventHandler
		private void m_btnOK_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				string sTmp = string.Format("{0}.{1}.{2}.{3}", m_tbHost1.Text, m_tbHost2.Text, m_tbHost3.Text, m_tbHost4.Text);
				this.HostAddress = IPAddress.Parse(sTmp);
				// Subnet and gateway are read back only when their grids are visible, so the
				// host-only constructors never touch those properties.
				if (m_grdSubnet.Visibility == Visibility.Visible)
				{
					string sSubnet = string.Format("{0}.{1}.{2}.{3}", m_tbSubnet1.Text, m_tbSubnet2.Text, m_tbSubnet3.Text, m_tbSubnet4.Text);
					this.SubnetMask = IPAddress.Parse(sSubnet);
				}
				if (m_grdDefaultGW.Visibility == Visibility.Visible)
				{
					string sDG = string.Format("{0}.{1}.{2}.{3}", m_tbDG1.Text, m_tbDG2.Text, m_tbDG3.Text, m_tbDG4.Text);
					this.DefaultGW = IPAddress.Parse(sDG);
				}
				// A parse failure skips these two lines, so the exception is logged and the dialog
				// stays open.
				this.DialogResult = true;
				this.Close();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		/// <summary>
		/// Selects the whole text of the box the event came from, so the next input there replaces
		/// its octet.
		/// </summary>
		private void ProcessLostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				TextBox tb = e.OriginalSource as TextBox;
				if (tb != null)
				{
					tb.SelectAll();
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void ProcessTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				TextBox tb = e.OriginalSource as TextBox;
				// Host edits run a full check of the host group, gateway edits a full check of the
				// gateway group, and subnet edits run neither check.
				if (m_aryHost.Contains(tb))
				{
					CheckEntries(m_aryHost);
				}
				else if (m_aryDG.Contains(tb))
				{
					CheckEntries(m_aryDG);
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void m_tbDG_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				TextBox tb = e.OriginalSource as TextBox;
				int nValid;
				bool bValid = true;

				bool bRet;
				// The first host octet must be 1 to 223 and not 127, so 10 passes while 0, 127 and
				// 224 fail; every other box takes 0 to 255.
				if (tb == m_tbHost1)
				{
					bRet = IPSettingDlg.IsValidEntry(tb.Text, 1, 223, out nValid);
					if (!bRet)
					{
						bValid = false;
					}
					else
					{
						if (nValid == 127)
							bValid = false;
					}
				}
				else
				{
					bRet = IPSettingDlg.IsValidEntry(tb.Text, 0, 255, out nValid);
					if (!bRet)
					{
						bValid = false;
					}
				}
				// OK is disabled the moment a box joins the invalid list, and is enabled again
				// only once the list is empty; unlike CheckEntries, this path does not consult the
				// exception list.
				if (!bValid)
				{
					if (!m_lstInvalid.Contains(tb))
					{
						m_lstInvalid.Add(tb);
						m_btnOK.IsEnabled = false;
					}
				}
				else
				{
					m_lstInvalid.Remove(tb);
					if (m_lstInvalid.Count == 0)
					{
						m_btnOK.IsEnabled = true;
					}
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void m_chkIsEditGWEnabled_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				CheckBox chk = e.OriginalSource as CheckBox;
				byte[] bytes;
				int nCount;
				// When checked, a gateway box is enabled only where the NIC mask octet is not 255,
				// the same rule the constructor uses for the host boxes.
				if (chk.IsChecked == true)
				{
					bytes = NICIPv4Mask.GetAddressBytes();
					nCount = 0;
					foreach (TextBox tbDG in m_aryDG)
					{
						if (bytes[nCount] != 255)
						{
							tbDG.IsEnabled = true;
						}
						nCount++;
					}
				}
				else
				{
					foreach (TextBox tbDG in m_aryDG)
					{
						tbDG.IsEnabled = false;
					}
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void ProcessPreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			try
			{
				int nValid;
				if (e.Text.Equals("."))
				{
					e.Handled = true;
					UIElement element = e.OriginalSource as UIElement;
					if (element != null)
					{
						element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
				}
				else if (!IPSettingDlg.IsValidEntry(e.Text, 0, 9, out nValid))
				{
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		/// <summary>
		/// Sets the dialog up for a blank host address: it hides the subnet and gateway UI, enables
		/// all four host boxes, focuses the first one and validates whatever text the boxes hold.
		/// </summary>
		private void Create()
		{
			m_grdSubnet.Visibility = Visibility.Hidden;
			m_grdDefaultGW.Visibility = Visibility.Hidden;
			m_chkIsEditGWEnabled.Visibility = Visibility.Hidden;

			m_aryHost = new TextBox[] { this.m_tbHost1, this.m_tbHost2, this.m_tbHost3, this.m_tbHost4 };
			foreach (TextBox tbHost in m_aryHost)
			{
				tbHost.IsEnabled = true;
			}
			foreach (TextBox tbHost in m_aryHost)
			{
				if (tbHost.IsEnabled)
				{
					tbHost.Focus();
					break;
				}
			}
			CheckEntries(m_aryHost);
		}

		/// <summary>
		/// Re-checks every box in the group and updates the shared invalid list. The first box of
		/// whichever group is passed gets the 1 to 223, not 127 rule, and an empty box counts as
		/// invalid. OK ends up enabled only when no box anywhere is invalid and the host is not on
		/// the exception list.
		/// </summary>
		public void CheckEntries(TextBox[] aryEntries)
		{
			bool bValid;
			int nTmp = 0;
			foreach (TextBox entry in aryEntries)
			{
				bValid = true;
				if (entry.Text.Length < 1)
				{
					bValid = false;
				}
				else
				{
					if (entry == aryEntries[0])
					{
						if (!IPSettingDlg.IsValidEntry(entry.Text, 1, 223, out nTmp))
						{
							bValid = false;
						}
						else
						{
							if (nTmp == 127)
								bValid = false;
						}
					}
					else
					{
						if (!IPSettingDlg.IsValidEntry(entry.Text, 0, 255, out nTmp))
						{
							bValid = false;
						}
					}
				}
				if (!bValid)
				{
					if (!m_lstInvalid.Contains(entry))
					{
						m_lstInvalid.Add(entry);
					}
				}
				else
				{
					m_lstInvalid.Remove(entry);
				}
			}
			// Short-circuit evaluation means HasSameHostAddress runs, and parses the boxes, only
			// after every tracked box has passed its check.
			if (m_lstInvalid.Count == 0 && !HasSameHostAddress(aryEntries))
			{
				m_btnOK.IsEnabled = true;
			}
			else
			{
				m_btnOK.IsEnabled = false;
			}
		}

		/// <summary>
		/// Joins the four boxes into dotted text and compares the parsed address with each listed
		/// one; it returns false when no list was given.
		/// </summary>
		private bool HasSameHostAddress(TextBox[] aryEntries)
		{
			if (m_lstException == null)
				return false;
			string sTmp = string.Format("{0}.{1}.{2}.{3}", aryEntries[0].Text, aryEntries[1].Text, aryEntries[2].Text, aryEntries[3].Text);
			IPAddress ipaddr = IPAddress.Parse(sTmp);
			foreach (IPAddress ip in m_lstException)
			{
				if (ipaddr.Equals(ip))
				{
					return true;
				}
			}
			return false;
		}

		public static long GetValueOfIPAddress(IPAddress ipa)
		{
			byte[] bytes = ipa.GetAddressBytes();
			return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(bytes, 0)) & 0x00000000ffffffffL;
		}

		#region Utility method
		public static bool IsValidEntry(string sEntry, out int nResult)
		{
			return IsValidEntry(sEntry, 0, 255, out nResult);
		}

		/// <summary>
		/// The range check is inclusive. An empty or non-numeric string fails, and nResult keeps
		/// the parsed number even when it is out of range.
		/// </summary>
		public static bool IsValidEntry(string sEntry, int nMin, int nMax, out int nResult)
		{
			if (Int32.TryParse(sEntry, out nResult))
			{
				if (nResult >= nMin && nResult <= nMax)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Writes byte i into box i as decimal text and selects it, so bEntries must be at least as
		/// long as aryEntries.
		/// </summary>
		public static void InitEntries(TextBox[] aryEntries, byte[] bEntries)
		{
			int nCount = 0;
			foreach (TextBox entry in aryEntries)
			{
				entry.Text = bEntries[nCount].ToString();
				entry.SelectAll();
				nCount++;
			}
		}
		#endregion
	}
}
