/*
 * Stores queued event records in a local SQLite database through Entity Framework Core, and ties
 * each record to an event by its EventGuid. Every save path first stamps ModifyDate on changed
 * entries. The async path then retries failed saves and logs each failure. AddEventQueueRecords,
 * GetEventQueueRecords and ClearEventQueue add, filter and delete the records of one event. The
 * two writing methods turn exceptions into a false result instead of throwing.
 */
using BellaLin.Framework.Net5.Logging;
using Microsoft.EntityFrameworkCore;
using PlayerRegistrationDataManagement.Entities;

namespace PlayerRegistrationDataManagement.Context;

public class ExternalRegistrationContext : DbContext
{
    private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService DebugLogger =
    LoggingProvider.GetLogger("DebugLogger");

    private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService ErrorLogger =
        LoggingProvider.GetLogger("ErrorLogger");

    /// <summary>
    /// Failures are reported through a CompositeLogger built from both the debug logger and the
    /// error logger.
    /// </summary>
    private static readonly BellaLin.Framework.Net5.Interfaces.ILoggingService CompositeErrorLogger =
        new CompositeLogger(DebugLogger, ErrorLogger);

    public const string DatabaseName = "BellaLin.Bridgemate.ExternalRegistrations.db";
    private const string LocalApplicationDataFolderName = "BCS.Net";
    private const string ScoringFileFolder = "ScoringFiles";
    /// <summary>
    /// This resolves to the per-user LocalApplicationData folder with BCS.Net and then ScoringFiles
    /// appended, and the database file lives inside it.
    /// </summary>
    public static readonly string LocalAppDataPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        LocalApplicationDataFolderName,
        ScoringFileFolder);

    public ExternalRegistrationContext()
    {
    }

    public DbSet<EventQueueRecord> EventQueueRecords { get; set; }

    /// <summary>
    /// The only constructor takes no options, so the connection is always set here and points
    /// SQLite at DatabaseName inside LocalAppDataPath.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        var dataSource = $"DataSource={Path.Combine(LocalAppDataPath, DatabaseName)};";
        optionsBuilder.UseSqlite(dataSource);
    }

    public override int SaveChanges()
    {
        StampModifyDate();
        return base.SaveChanges();
    }

    /// <summary>
    /// Only entries in the Modified state are stamped, so added records keep the dates set by the
    /// EntityBase constructor. Each modified entity must have a property named ModifyDate, which
    /// EntityBase supplies.
    /// </summary>
    private void StampModifyDate()
    {
        var modifiedRecords = ChangeTracker.Entries()
                                        .Where(e => e.State == EntityState.Modified)
                                        .ToList();
        modifiedRecords.ForEach(e => e.Property("ModifyDate").CurrentValue = DateTime.Now);
    }

    public override async Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        return await SaveChangesWithRetryAsync(true, cancellationToken);
    }

    public async Task<int> SaveChangesWithRetryAsync(bool retry, CancellationToken cancellationToken = default)
    {
        StampModifyDate();
        // With retry there are up to five attempts. The counter drops from 5 to 4, 3, 2 and 1,
        // with a 200 ms pause after each of the first four failures, and the fifth failure brings
        // it to 0 and is rethrown. Without retry the counter starts at 0, so the first failure
        // drops it to -1 and is rethrown at once.
        int retryCounter = retry ? 5 : 0;
        while (retryCounter >= 0)
        {
            try
            {
                var changes = await base.SaveChangesAsync(cancellationToken);
                retryCounter = 0;
                return changes;
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                retryCounter -= 1;
                if (retryCounter <= 0)
                {
                    throw;
                }

                await Task.Delay(millisecondsDelay: 200);
            }
        }

        return 0;
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);
        modelBuilder.Entity<EventQueueRecord>().HasKey(record => record.Id);
        // This composite index covers the two columns that GetEventQueueRecords filters on.
        modelBuilder.Entity<EventQueueRecord>().HasIndex(record => new { record.EventGuid, record.ItemType });
    }

    public async Task<bool> AddEventQueueRecords(IEnumerable<EventQueueRecord> records)
    {
        try
        {
            await EventQueueRecords.AddRangeAsync(records);
            // The result is true only when at least one row was written, so an empty input gives
            // false. An exception that survives the retries is logged here a second time and
            // reported as false.
            return await SaveChangesAsync() > 0;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger?.Error(ex);
            return false;
        }
    }

    public async Task<List<EventQueueRecord>> GetEventQueueRecords(
        string eventGuid,
        BellaLin.Bridgemate3.Infrastructure.Models.EventQueue.EventQueueItemType[]? types = null,
        bool includeMovementUpdates = false)
    {
        var query = EventQueueRecords.Where(record => record.EventGuid == eventGuid);

        // Movement updates are left out unless the caller asks for them.
        if (!includeMovementUpdates)
        {
            query = query.Where(record => record.Kind != EventQueueRecordKind.MovementUpdate);
        }

        // A null or empty types array means no filter on ItemType.
        if (types is not null && types.Length > 0)
        {
            query = query.Where(record => types.Contains(record.ItemType));
        }

        return await query.ToListAsync();
    }

    public async Task<bool> ClearEventQueue(string eventGuid)
    {
        try
        {
            // This loads the event's records and marks them deleted. True is returned even when no
            // record matched.
            EventQueueRecords.RemoveRange(EventQueueRecords.Where(record => record.EventGuid == eventGuid));
            await SaveChangesAsync();
            return true;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }
    }
}
