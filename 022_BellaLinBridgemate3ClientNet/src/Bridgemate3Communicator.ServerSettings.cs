using Microsoft.Extensions.Logging;

using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;


using BM3Infrastructure.Enums;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BellaLin.Bridgemate3.Client.Net
	{
	/// <summary>
	/// Implements the <c>IServerCommunication</c> interface to provide access to a Bridgemate3 server using the Net bridgemate3 client library.
	/// </summary>
	public partial class Bridgemate3Communicator :BridgemateServerCommunicator, IServerCommunication, IBridgemateServer, ITableManagement, IEquatable<IServerCommunication>, IDisposable
		{
		/// <summary>
		/// Store the new endpoint information for the Bridgemate3 server.
		/// </summary>
		/// <param name="endpoint">
		/// The new endpoint information for the Bridgemate3 server.
		/// </param>
		/// <returns></returns>
		public async Task<(BridgemateServerType, ResultCode, string)> SetEndpoint(Endpoint endpoint)
			{
			// Every call to the server is serialized through this access gate; when it cannot be
			// obtained the request is never sent and a timeout result is returned instead.
			if(!await GetServerAccessAsync(caller: "SetEndpoint"))
				{
				return TimeOutResponse(ServerType,method:"SetEndpoint");
				}
			try
				{
				var (rc, msg) = await _bm3ServerClient.SetEndpoint(endpoint);
				// The client result is mapped to a ResultCode first and the server type is added
				// afterwards, matching the tuple shape the other methods return.
				return PrependServerTypeTo(ConvertCommunicationResult((rc, msg)));
				}
			catch(Exception e)
				{
				// The exception is logged before it is turned into an ExternalError result,
				// because the caller only receives that result and never the exception itself.
				CompositeErrorLogger.Error(e);
				return ExternalErrorResponse(ServerType,e,method:"SetEndpoint");
				}
			finally
				{
				// Access is released on every path after it was granted, including exceptions, so
				// a failed request cannot block later callers.
				ReleaseServerAccess();
				}
			}

		/// <summary>
		/// Set the RF region and RF channel of the Bridgemate3 server.
		/// </summary>
		/// <param name="region">
		/// The new RF Region to which the bridgemate3 server should be set.
		/// </param>
		/// <param name="channel">
		/// The new RF channel to which the bridgemate3 server should be set.
		/// </param>
		/// <returns></returns>
		public async Task<(BridgemateServerType,ResultCode, string)> SetRegionChannelAsync(Regions region,int channel)
			{
			DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(SetRegionChannelAsync)}({nameof(region)}:{region}, {nameof(channel)}: {channel})");
			if(!await GetServerAccessAsync(caller: nameof(SetRegionChannelAsync)))
				{
				return TimeOutResponse(ServerType,method:nameof(SetRegionChannelAsync));
				}
			try
				{
				// Both values are sent in one call so region and channel change together, and the
				// region goes out as its integer value, not its name.
				Dictionary<string,string> variables = new()
					{
						{"RfChannel",channel.ToString()},
						{"RfRegion",((int)region).ToString()}
					};
				var (rc,msg) = await _bm3ServerClient.SetVariablesAsync(variables);
				// Any non-success result is reported as UnknownData, so the specific communication
				// failure only survives in msg.
				if(rc!=CommunicationResult.Success)
					{
					return InternalErrorResponse(ServerType,msg,ResultCode.UnknownData,method:nameof(SetRegionChannelAsync));
					}
				return SuccessResponse(ServerType,msg);
				}
			catch(Exception e)
				{
				CompositeErrorLogger.Error(e);
				return ExternalErrorResponse(ServerType,e,method:nameof(SetRegionChannelAsync));
				}
			finally
				{
				ReleaseServerAccess();
				}
			}

		/// <summary>
		/// Instruct the Bridgemate3 server to perform a cold or warm reset.
		/// </summary>
		/// <param name="resetOptions">
		/// The requested reset options.
		/// </param>
		/// <returns>
		/// <list type="bullet">
		///		<item>ResultCode.Success when the request was successful.</item>
		///		<item>ResultCode.ServerBusy when the server is currently performing a restart.</item>
		///		<item>ResultCode.ServerNotResponding when the server did not respond to the request</item>
		///		<item>ResultCode.ExternalError when any other problem occured.</item>
		///	</list>
		/// </returns>
		public async Task<(BridgemateServerType,ResultCode, string)> SoftResetAsync(byte resetOptions)
			{
			if(!await GetServerAccessAsync(caller: nameof(SoftResetAsync)))
				{
				return TimeOutResponse(ServerType,method:nameof(SoftResetAsync));
				}
			try
				{
				DebugLogger.Debug($"{nameof(SoftResetAsync)}(0x{resetOptions:X2})");
				// The byte is cast straight to the reset enum with no range check, so any value,
				// including unnamed flag combinations, is passed on to the server unchanged.
				var (rc,msg) = await _bm3ServerClient.SoftResetAsync((SoftResetRequest.ResetType)resetOptions).ConfigureAwait(continueOnCapturedContext:false);
				return ConvertCommunicationResult(ServerType,(rc,msg),isScalar:false);
				}
			catch(Exception e)
				{
				return ExternalErrorResponse(ServerType,e,method:nameof(SoftResetAsync));
				}
			finally
				{
				ReleaseServerAccess();
				}
			}

		/// <summary>
		/// Change the keep-alive status of the Bridgemate3 server.
		/// </summary>
		/// <param name="sectionLetterId">
		/// Optional section letter (A-Z) of the Bridgemate to which the keep alive reply should be sent.
		/// </param>
		/// <param name="waitForNewRoundInfo">
		/// Optional wait for new round info indicator. If true the client will respond with <c>Hello Success</c> after being sent information for a new round.
		/// </param>
		/// <param name="tableNumberId">
		/// Optional table number of the Bridgemate to which the keep alive reply should be sent.
		/// </param>
		/// <returns>
		/// How the request succeeded or failed.
		/// </returns>
		public async Task<(BridgemateServerType serverType,ResultCode rc,string msg)> SetWaitForNewRoundInfoAsync(string sectionLetterId,bool waitForNewRoundInfo=false,int? tableNumberId=null)
			{
			if(!await GetServerAccessAsync(caller: nameof(SetWaitForNewRoundInfoAsync)))
				{
				return TimeOutResponse(ServerType,method:nameof(SetWaitForNewRoundInfoAsync));
				}
			try
				{
				// Runs while this method still holds server access, so the callee relies on the
				// caller for exclusion and must not acquire access itself.
				return PrependServerTypeTo(await SetBridgemateKeepAliveStatusLockedAsync(sectionLetterId,waitForNewRoundInfo,tableNumberId).ConfigureAwait(continueOnCapturedContext:false));
				}
			catch(Exception e)
				{
				return ExternalErrorResponse(ServerType,e,method:nameof(SetWaitForNewRoundInfoAsync));
				}
			finally
				{
				ReleaseServerAccess();
				}
			}
		}
	}
