/*
 * Holds a rejection callback together with an IRejectable.
 */
using System;

namespace ZenvoRix.Promises {
  public struct RejectHandler
  {
    public Action<Exception> callback;
    public IRejectable rejectable;
  }
}
