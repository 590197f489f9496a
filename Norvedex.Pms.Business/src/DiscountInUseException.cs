/*
 * Exception type that carries only a caller-supplied message, passed unchanged to the base
 * Exception.
 */
using System;

using Norvedex.Common;
using Norvedex.Common.Data;

namespace Norvedex.Pms.Business
{
  public class DiscountInUseException : Exception
  {
    public DiscountInUseException(string message) : base(message)
    {
    }
  }
}
