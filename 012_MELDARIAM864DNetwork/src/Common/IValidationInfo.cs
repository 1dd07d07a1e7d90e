/*
 * Adds an error flag and per-property validation to IDataErrorInfo.
 */
using System.ComponentModel;

namespace MELDARIA.M864D.Network.Common
{
    public interface IValidationInfo : IDataErrorInfo
    {
        bool HasError { get; }
        string OnValidate(string propertyName);
    }
}
