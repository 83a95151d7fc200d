/*
 * Event data with a Cancel flag that subclasses can override.
 */
using System;

namespace BellaLin.BCS.Net.Application.Common.Notification;

public class CancelableEventArgs : EventArgs
{
    public virtual bool Cancel { get; set; }
}
