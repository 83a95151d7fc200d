using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.Bridgemate.DataConnectorClasses;
using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;

// Texts the BCS screens show; a value without a text shows its name.
public class B3I_SourceDescriptor() : FixedTextDescriptor<B3I_SourceDescriptor, B3I_Source>(
    (B3I_Source.Unknown, ""), (B3I_Source.BCS, "BCS"), (B3I_Source.BWS, "Scoring file"), (B3I_Source.ScoringProgram, "Scoring program"),
    (B3I_Source.Manual, "Manual"), (B3I_Source.Online, "Online"), (B3I_Source.External, "External"), (B3I_Source.Bridgemate2, "Bridgemate II"));

public class ServerTypeDescriptor() : FixedTextDescriptor<ServerTypeDescriptor, BridgemateServerType>(
    (BridgemateServerType.Bridgemate3, "Bridgemate 3"), (BridgemateServerType.Bridgemate2, "Bridgemate II"),
    (BridgemateServerType.MockServer, "Mock server"), (BridgemateServerType.BcsApp, "Bridgemate App"));

public class ShortServerTypeDescriptor() : FixedTextDescriptor<ShortServerTypeDescriptor, BridgemateServerType>(
    (BridgemateServerType.Bridgemate3, "BM3"), (BridgemateServerType.Bridgemate2, "BM2"), (BridgemateServerType.MockServer, "Mock"), (BridgemateServerType.BcsApp, "App"));

public class CompactBcsScoringsideDescriptor() : FixedTextDescriptor<CompactBcsScoringsideDescriptor, B3I_ScoringSide>(
    (B3I_ScoringSide.Unknown, ""), (B3I_ScoringSide.NS, "NS"), (B3I_ScoringSide.EW, "EW"));

public class ConnectionModeDescriptor() : FixedTextDescriptor<ConnectionModeDescriptor, DataConnectorConnectionMode>(
    (DataConnectorConnectionMode.NamedPipes, "Named pipes"), (DataConnectorConnectionMode.Http, "HTTP"), (DataConnectorConnectionMode.HttpAndLocal, "HTTP and local"),
    (DataConnectorConnectionMode.LocalDataConnector, "Local data connector"), (DataConnectorConnectionMode.Cloud, "Cloud"));

// The same texts under the names the result log lines of one copy of the main viewmodel use.
public class FENRATRAContractLevelDescriptor : BCSContractLevelDescriptor;
public class FenratraDenominationDescriptor : BcsDenominationDescriptor;
public class FenratraContractStakeDescriptor : BcsContractStakeDescriptor;
