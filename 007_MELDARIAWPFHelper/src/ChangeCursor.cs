/*
 * Swaps WPF's application-wide mouse override cursor for the given one on construction and
 * restores the previous override on Dispose, so it fits a using block.
 */
using System;
using System.Windows.Input;

namespace MELDARIA.WPFHelper
{
	public class ChangeCursor : IDisposable
	{
		private Cursor m_backup;

		public ChangeCursor(Cursor newCursor)
		{
			try
			{
				m_backup = Mouse.OverrideCursor;
				Mouse.OverrideCursor = newCursor;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#region IDisposable Members
		public void Dispose()
		{
			Mouse.OverrideCursor = m_backup;
		}
		#endregion
	}
}
