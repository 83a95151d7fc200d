namespace BellaLin.BCS.Net.Application.Common.Notification;

public enum BoardResultStatus
{
}
