/*
 * A view model that exposes an ActiveExpressionObj and a read-only active flag.
 */
namespace MELDARIA.M864D.Data
{
    public interface IActiveExpressionViewModel
    {
        ActiveExpressionObj ActiveObj { get; }
        bool IsActive { get; }
    }
}
