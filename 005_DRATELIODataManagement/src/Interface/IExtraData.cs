/*
 * Describes extra data through a location of type T, a version and a format.
 */
using System;

namespace DRATELIO.DataManagement.Interface
{
  public interface IExtraData<T>
  {
    T Location { get; }
    
    Version Version { get; }

    object Format { get; }
  }
}
