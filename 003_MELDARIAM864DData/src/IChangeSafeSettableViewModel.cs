/*
 * View-model side of change-safe, which exposes the target flag read-only.
 */
namespace MELDARIA.M864D.Data
{
	public interface IChangeSafeSettableViewModel
	{
		bool IsSafeTarget { get; }
	}
}
