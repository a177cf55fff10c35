/*
 * Maps the Bundesliga domain entities onto a SQLite database through Entity Framework Core. When
 * no options come from outside, OnConfiguring connects to the file held in _dbPath, which is
 * Bundesliga.db for the options-based constructors. OnModelCreating sets table names and column
 * types, a composite key for season–club links, a text conversion for match-day dates, and the
 * foreign keys from games to clubs, seasons and match days.
 */
using Bundesliga.Interfaces.Domain;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Globalization;

namespace Bundesliga.DataServer.Sqlite;

public class BundesligaDbContextSqlite : DbContext
{
    /// <summary>
    /// File name put into the SQLite connection string, but only when the options builder is not
    /// already configured.
    /// </summary>
    private string _dbPath;

    public BundesligaDbContextSqlite(DbContextOptions<BundesligaDbContextSqlite> options)
           : base(options)
    {
        _dbPath = "Bundesliga.db";
    }

    public BundesligaDbContextSqlite(string dbPath)
    {
        _dbPath = dbPath;
        var options = new DbContextOptionsBuilder();
        OnConfiguring(options);
    }

    public BundesligaDbContextSqlite(DbContextOptions<BundesligaDbContextSqlite> options, IConfiguration configuration)
           : this(options)
    {

    }

    public virtual DbSet<Verein> Vereine { get; set; }
    public virtual DbSet<Saison> Saisons { get; set; }
    public virtual DbSet<Spieltag> Spieltage { get; set; }
    public virtual DbSet<Spiel> Spiele { get; set; }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // Options supplied from outside take precedence, so the file path is only a fallback.
        if (!optionsBuilder.IsConfigured)
        {
            optionsBuilder.UseSqlite(@"Filename=" + _dbPath);
        }
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Verein>(entity =>
        {
            // The database never generates club ids, so callers must set them before inserting.
            entity.Property(e => e.Id).HasColumnType("INT")
                .ValueGeneratedNever();

            entity.Property(e => e.Name)
                .HasColumnType("TEXT");

            entity.ToTable("Verein");
        });

        modelBuilder.Entity<Saison>(entity =>
        {
            entity.Property(p => p.EndYear)
            .HasColumnType("INT");

            entity.ToTable("Saison");
        });

        modelBuilder.Entity<SaisonVereine>(entity =>
        {
            // The season–club pair is the key, so a club can be linked only once per season.
            entity.HasKey(k => new { k.SaisonId, k.VereinId });

            entity.Property(x => x.SaisonId).HasColumnName("Saison");
            entity.Property(x => x.VereinId).HasColumnName("Verein");
        });

        modelBuilder.Entity<Spieltag>(entity =>
        {
            // Dates are stored as invariant-culture text, for example "08/23/2024 18:30:00", and
            // parsed back with the same culture, so reading does not depend on the machine's
            // locale.
            entity.Property(e => e.Datum)
            .HasColumnType("TEXT")
            .HasConversion(
                v => v.ToString(CultureInfo.InvariantCulture),
                v => DateTime.Parse(v, CultureInfo.InvariantCulture));
            entity.HasOne(e => e.SaisonEntity)
            .WithMany(s => s.Spieltage)
            .HasForeignKey(k => k.Saison);

            entity.ToTable("Spieltag");
        });

        modelBuilder.Entity<Spiel>(entity =>
        {
            // Scores are text columns, and the repository reads a '-' in them as an unplayed game.
            // Spiel references Verein twice, and each foreign key below gets its own collection so
            // home and away games stay apart.
            entity.Property(e => e.GastTore)
            .HasColumnType("TEXT");

            entity.Property(e => e.HeimTore)
            .HasColumnType("TEXT");

            // HeimVerein konfigurieren
            entity.HasOne(v => v.HeimVereinEntity)
                  .WithMany(s => s.HeimVereinSpiele)
                  .HasForeignKey(x => x.HeimVerein);

            // GastVerein konfigurieren
            entity.HasOne(v => v.GastVereinEntity)
                  .WithMany(s => s.GastVereinSpiele)
                  .HasForeignKey(x => x.GastVerein);

            // Saison konfigurieren
            entity.HasOne(s => s.SaisonEntity)
                  .WithMany(sp => sp.Spiele)
                  .HasForeignKey(k => k.Saison);

            // Spieltag konfigurieren
            entity.HasOne(s => s.SpieltagEntity)
                  .WithMany(sp => sp.Spiele)
                  .HasForeignKey(k => k.Spieltag);

            entity.ToTable("Spiel");
        });
    }
}
