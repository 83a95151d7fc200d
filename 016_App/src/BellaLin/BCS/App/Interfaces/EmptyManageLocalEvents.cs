/*
 * Stub IManageLocalEvents whose register and unregister calls do nothing and always report false.
 */
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.App.Interfaces;

public class EmptyManageLocalEvents : IManageLocalEvents
{
    /// <summary>
    /// Awaiting Task.CompletedTask finishes at once, so the returned task is already complete with
    /// false.
    /// </summary>
    public async Task<bool> RegisterLocalSectionForHybridPlay(string sectionLetter, string onlineEventGuid, int roundDuration)
    {
        await Task.CompletedTask;
        return false;
    }

    public async Task<bool> UnregisterLocalSectionForHybridPlay(string sectionLetter)
    {
        await Task.CompletedTask;
        return false;
    }
}
