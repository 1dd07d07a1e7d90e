/*
 * Preset info as byte-array lists: set, get by PRESETNO, or get all.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IStaticPresetInfo
	{
		void SetPresetInfo(List<byte[]> data);
		List<byte[]> GetPresetInfo(int PRESETNO);
		List<byte[]> GetAllPresetInfo();
	}
}
