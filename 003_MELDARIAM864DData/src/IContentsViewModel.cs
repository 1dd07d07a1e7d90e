/*
 * Disposable contents view model that is identified by a view name string.
 */
using System;

namespace MELDARIA.M864D.Data
{
	public interface IContentsViewModel : IDisposable
	{
		string ViewName { get; }
	}
}
