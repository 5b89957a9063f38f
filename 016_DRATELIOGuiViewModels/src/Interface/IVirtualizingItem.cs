/*
 * Exposes data of type T through Lazy, which creates the value on first access.
 */
using System;

namespace DRATELIO.GuiViewModels.Interface
{
	public interface IVirtualizingItem<T>
	{
		Lazy<T> Data { get; }
	}
}
