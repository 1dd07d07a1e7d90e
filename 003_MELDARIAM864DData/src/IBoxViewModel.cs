/*
 * Disposable box view model with enable and protection flags, a select command and its BoxType.
 * Copy and paste are given as delegates: a check on a clipboard IDataObject, a serializer and a
 * paste action.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace MELDARIA.M864D.Data
{
    public interface IBoxViewModel : IDisposable
    {
        bool	IsEnabledCtrl { get; }
        bool	IsProtected { get; }

        ICommand		BoxSelectCmd { get; }
        BoxType			BoxType { get; }
        Func<IDataObject, bool>		IsEnablePasteFunc { get; }
        Func<object>				SerializeDataFunc { get; }
        Action<object>				PasteDataAction { get; }
    }
}
