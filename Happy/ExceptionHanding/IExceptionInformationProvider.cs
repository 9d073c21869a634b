/*
 * Contract for turning an exception into an object of extra result fields.
 */
using System;

namespace Happy.ExceptionHanding
{
  public interface IExceptionInformationProvider
  {
    object CreateInformation( Exception exception );
  }
}
