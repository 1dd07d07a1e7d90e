/*
 * Cloneable config dialog data that can take all parameters from another instance.
 */
using System;

namespace MELDARIA.M864D.Data
{
	public interface IConfigDialogData : ICloneable
	{
		void PasteAllParameters(IConfigDialogData objConfigData);
	}
}
