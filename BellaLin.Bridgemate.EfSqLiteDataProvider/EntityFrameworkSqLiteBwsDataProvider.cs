using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Logging;
using Microsoft.EntityFrameworkCore;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

/// <summary>
/// The scoring data of one event (the one of the guid given) in the main program's event database; with an empty guid it
/// serves what concerns all events: the event list, creating, copying and deleting events.
/// </summary>
public partial class EntityFrameworkSqLiteBwsDataProvider : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
    private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
    private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService CompositeErrorLogger = new CompositeLogger(ErrorLogger, DebugLogger);

    private readonly string _eventGuid;
    private readonly Func<bool> _useExternalPlayerData;
    private readonly Func<string> _getExternalPlayerDataFilePath;

    public EntityFrameworkSqLiteBwsDataProvider(string eventGuid, Func<bool> useExternalPlayerData, Func<string> getExternalPlayerDataFilePath)
    {
        _eventGuid = eventGuid ?? string.Empty;
        _useExternalPlayerData = useExternalPlayerData;
        _getExternalPlayerDataFilePath = getExternalPlayerDataFilePath;
    }

    public bool DoesEventExist(string eventGuid)
    {
        using var context = new BcsSqLiteDataContext();
        return context.Sessions.Any(session => session.EventGuid == eventGuid);
    }

    /// <summary>
    /// Stores the rows as the whole event of this provider's guid, in place of what the event held. With
    /// <paramref name="initializeEventQueue"/> the event's event-queue log starts empty as well.
    /// </summary>
    public bool CreateEvent(BM3BasedEntityModel entityModel, bool initializeEventQueue)
    {
        try
        {
            using (var context = new BcsSqLiteDataContext())
            using (var transaction = context.Database.BeginTransaction())
            {
                RemoveEventRows(context, _eventGuid);
                foreach (var row in entityModel.AllRows())
                {
                    row.Id = 0;
                    row.EventGuid = _eventGuid;
                }
                AddRows(context, entityModel);
                context.SaveChanges();
                transaction.Commit();
            }

            if (initializeEventQueue)
            {
                Task.Run(() => ExternalRegistrationSupport.ClearEventQueue(_eventGuid)).GetAwaiter().GetResult();
            }
            return true;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return false;
        }
    }

    /// <summary>Removes every row of the event; the database file stays, so <paramref name="fullPath"/> is not used.</summary>
    public Task<bool> DeleteEvent(string eventGuid, string fullPath)
    {
        try
        {
            using var context = new BcsSqLiteDataContext();
            RemoveEventRows(context, eventGuid);
            context.SaveChanges();
            return Task.FromResult(true);
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return Task.FromResult(false);
        }
    }

    private static void RemoveEventRows(BcsSqLiteDataContext context, string eventGuid)
    {
        context.Sessions.RemoveRange(context.Sessions.Where(e => e.EventGuid == eventGuid));
        context.ScoringGroups.RemoveRange(context.ScoringGroups.Where(e => e.EventGuid == eventGuid));
        context.Sections.RemoveRange(context.Sections.Where(e => e.EventGuid == eventGuid));
        context.Tables.RemoveRange(context.Tables.Where(e => e.EventGuid == eventGuid));
        context.Rounds.RemoveRange(context.Rounds.Where(e => e.EventGuid == eventGuid));
        context.Participations.RemoveRange(context.Participations.Where(e => e.EventGuid == eventGuid));
        context.Players.RemoveRange(context.Players.Where(e => e.EventGuid == eventGuid));
        context.BoardResults.RemoveRange(context.BoardResults.Where(e => e.EventGuid == eventGuid));
        context.HandRecords.RemoveRange(context.HandRecords.Where(e => e.EventGuid == eventGuid));
        context.Settings.RemoveRange(context.Settings.Where(e => e.EventGuid == eventGuid));
        context.TDCalls.RemoveRange(context.TDCalls.Where(e => e.EventGuid == eventGuid));
    }

    private static void AddRows(BcsSqLiteDataContext context, BM3BasedEntityModel entities)
    {
        context.Sessions.AddRange(entities.Sessions);
        context.ScoringGroups.AddRange(entities.ScoringGroups);
        context.Sections.AddRange(entities.Sections);
        context.Tables.AddRange(entities.Tables);
        context.Rounds.AddRange(entities.Rounds);
        context.Participations.AddRange(entities.Participations);
        context.Players.AddRange(entities.Players);
        context.BoardResults.AddRange(entities.BoardResults);
        context.HandRecords.AddRange(entities.HandRecords);
        context.Settings.AddRange(entities.Settings);
        context.TDCalls.AddRange(entities.TDCalls);
    }

    /// <summary>The rows of this provider's event in the given set.</summary>
    private IQueryable<T> Rows<T>(BcsSqLiteDataContext context) where T : EventEntity
        => context.Set<T>().Where(e => e.EventGuid == _eventGuid);

    private BM3BasedEntityModel LoadEntities(BcsSqLiteDataContext context) => new()
    {
        Sessions = Rows<SessionEntity>(context).AsNoTracking().ToList(),
        ScoringGroups = Rows<ScoringGroupEntity>(context).AsNoTracking().ToList(),
        Sections = Rows<SectionEntity>(context).AsNoTracking().ToList(),
        Tables = Rows<TableEntity>(context).AsNoTracking().ToList(),
        Rounds = Rows<RoundEntity>(context).AsNoTracking().ToList(),
        Participations = Rows<ParticipationEntity>(context).AsNoTracking().ToList(),
        Players = Rows<PlayerEntity>(context).AsNoTracking().ToList(),
        BoardResults = Rows<BoardResultEntity>(context).AsNoTracking().ToList(),
        HandRecords = Rows<HandRecordEntity>(context).AsNoTracking().ToList(),
        Settings = Rows<SettingEntity>(context).AsNoTracking().ToList(),
        TDCalls = Rows<TDCallEntity>(context).AsNoTracking().ToList()
    };

    /// <summary>The whole event as models.</summary>
    private ModelBasedEventData LoadModel(bool includeResults)
    {
        using var context = new BcsSqLiteDataContext();
        return EntityToModelConverter.ToModel(LoadEntities(context), includeResults);
    }

    private T Read<T>(Func<BcsSqLiteDataContext, T> read)
    {
        using var context = new BcsSqLiteDataContext();
        return read(context);
    }

    /// <summary>Runs the write and saves it; a failure is logged and gives <paramref name="onError"/>.</summary>
    private T Write<T>(Func<BcsSqLiteDataContext, T> write, T onError)
    {
        try
        {
            using var context = new BcsSqLiteDataContext();
            var result = write(context);
            context.SaveChanges();
            return result;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return onError;
        }
    }

    private int? ScoringGroupOfSection(BcsSqLiteDataContext context, string sectionLetters)
        => Rows<SectionEntity>(context).Where(s => s.SectionLetters == sectionLetters).Select(s => (int?)s.ScoringGroupId).FirstOrDefault();
}
