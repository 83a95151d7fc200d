using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using Microsoft.EntityFrameworkCore;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider.Context;

/// <summary>
/// The main program's event database: every event of the data connector, its sessions, sections, tables, rounds,
/// participations, players, board results, hand records and settings, each row marked with the guid of its event.
/// </summary>
public class BcsSqLiteDataContext : DbContext
{
    public const string DatabaseFileName = "BellaLin.Bridgemate.Bcs.db";
    private const string LocalApplicationDataFolderName = "BCS.Net";
    private const string ScoringFileFolder = "ScoringFiles";

    /// <summary>The default folder of the database: the user's local application data folder.</summary>
    public static readonly string LocalAppDataPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        LocalApplicationDataFolderName,
        ScoringFileFolder);

    private static string _fullDatabasePath;

    /// <summary>The database file in use; set to null or empty, it goes back to the default place.</summary>
    public static string FullDbatabasePath
    {
        get => string.IsNullOrWhiteSpace(_fullDatabasePath) ? Path.Combine(LocalAppDataPath, DatabaseFileName) : _fullDatabasePath;
        set => _fullDatabasePath = value;
    }

    /// <summary>Creates the database at <see cref="FullDbatabasePath"/> (and its folder), or brings it up to date.</summary>
    public static void UpdateDatabase()
    {
        var folder = Path.GetDirectoryName(FullDbatabasePath);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }

        using var context = new BcsSqLiteDataContext();
        context.Database.Migrate();
    }

    public DbSet<SessionEntity> Sessions { get; set; }
    public DbSet<ScoringGroupEntity> ScoringGroups { get; set; }
    public DbSet<SectionEntity> Sections { get; set; }
    public DbSet<TableEntity> Tables { get; set; }
    public DbSet<RoundEntity> Rounds { get; set; }
    public DbSet<ParticipationEntity> Participations { get; set; }
    public DbSet<PlayerEntity> Players { get; set; }
    public DbSet<BoardResultEntity> BoardResults { get; set; }
    public DbSet<HandRecordEntity> HandRecords { get; set; }
    public DbSet<SettingEntity> Settings { get; set; }
    public DbSet<TDCallEntity> TDCalls { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.UseSqlite($"Data Source={FullDbatabasePath}");
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<SessionEntity>().HasIndex(e => new { e.EventGuid, e.SessionGuid });
        modelBuilder.Entity<ScoringGroupEntity>().HasIndex(e => new { e.EventGuid, e.ScoringGroupId });
        modelBuilder.Entity<SectionEntity>().HasIndex(e => new { e.EventGuid, e.SectionLetters });
        modelBuilder.Entity<TableEntity>().HasIndex(e => new { e.EventGuid, e.SectionLetters, e.TableNumber });
        modelBuilder.Entity<RoundEntity>().HasIndex(e => new { e.EventGuid, e.SectionLetters, e.TableNumber, e.RoundNumber });
        modelBuilder.Entity<ParticipationEntity>().HasIndex(e => new { e.EventGuid, e.SectionLetters, e.TableNumber, e.RoundNumber });
        modelBuilder.Entity<PlayerEntity>().HasIndex(e => new { e.EventGuid, e.PlayerNumber });
        modelBuilder.Entity<BoardResultEntity>().HasIndex(e => new { e.EventGuid, e.SectionLetters, e.BoardNumber });
        modelBuilder.Entity<HandRecordEntity>().HasIndex(e => new { e.EventGuid, e.ScoringGroupId, e.BoardNumber });
        modelBuilder.Entity<SettingEntity>().HasIndex(e => new { e.EventGuid, e.Kind, e.SectionLetters });
        modelBuilder.Entity<TDCallEntity>().HasIndex(e => e.EventGuid);
    }
}
