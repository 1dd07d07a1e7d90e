/*
 * Stores a preset number from byte-array lists and returns it as an int.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicPresetNo
	{
		void SetPresetNo(List<byte[]> data);
		int GetPresetNo();
	}
}
