/*
 * Wraps one program entry unpacked from a Bridgemate II firmware file and exposes its version
 * index, description and firmware and hardware versions for display and selection.
 */
using BellaLin.Bridgemate2.Client;

namespace BellaLin.BCS.UI.Viewmodels;

public class Bridgemate2FirmwareInfo
{
    private readonly FirmwareUpdater.BM2ProgramInfo _info;

    public Bridgemate2FirmwareInfo(FirmwareUpdater.BM2ProgramInfo info)
    {
        _info = info;
    }

    public int VersionNumber => _info.VersionIndex;

    public string Description => _info.Description;

    public string FWVersion => _info.FWversion;
    public string HWVersion => _info.HWversion;

    internal FirmwareUpdater.BM2ProgramInfo Info => _info;
}
