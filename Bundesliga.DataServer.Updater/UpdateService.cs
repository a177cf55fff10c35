/*
 * Brings the stored seasons up to date, from the newest stored season through the current one. Run
 * raises UpdateStarted and decides whether the newest stored season must be imported again. For
 * each season end year it then loads the matches through the factory, builds the Saison and
 * replaces it in the repository, one year after another. UpdateFinished is raised after all
 * imports have ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bundesliga.Infrastructure;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Repositories;
using Bundesliga.Interfaces.Services;
using Microsoft.Extensions.Logging;

namespace Bundesliga.DataServer.Updater
{
    public class UpdateService : IUpdateService
    {
        public EventHandler UpdateStarted
        {
            get;
            set;
        }

        public EventHandler UpdateFinished
        {
            get;
            set;
        }

        private readonly IUpdateFactory _updateFactory;
        private readonly ISaisonRepository _saisonRepository;
        private readonly ILogger<UpdateService> _logger;

        public UpdateService(IUpdateFactory updateFactory, ISaisonRepository saisonRepository, ILogger<UpdateService> logger = null)
        {
            _updateFactory = updateFactory;
            _saisonRepository = saisonRepository;
            _logger = logger;
        }

        public async Task Run()
        {
            UpdateStarted?.Invoke(this, EventArgs.Empty);
            var currentSaisonEndYear = BundesligaHelper.GetCurrentSaisonEndYear();
            var lastSaison = await _saisonRepository.GetMaxSaison();
            // A complete season moves the start to the next year, and an incomplete one is
            // imported again. GetMaxSaison must return a season, since IsSaisonComplete reads its
            // members.
            var startSaisonEndYear = IsSaisonComplete(lastSaison) ? lastSaison.EndYear + 1 : lastSaison.EndYear;
            var saisonTasks = new List<Task>();

            for (var saisonEndYear = startSaisonEndYear; saisonEndYear <= currentSaisonEndYear; saisonEndYear++)
            {
                // OpenLigaDB addresses a season by its start year, so season end year 2024
                // requests the path getmatchdata/bl1/2023. OPENLIGADB_URL replaces the default
                // base address.
                var url = (Environment.GetEnvironmentVariable("OPENLIGADB_URL") ?? "https://www.openligadb.de/api") + "/getmatchdata/bl1/" + (saisonEndYear - 1);
                // Load downloads synchronously, so it is run on the thread pool.
                await Task.Run(() =>
                {
                    _updateFactory.Load(url, saisonEndYear);
                });

                var saison = await _updateFactory.GetSaison(saisonEndYear);
                saisonTasks.Add(RefreshDatabase(saison));
                // the seasons share one DbContext: the next one is read only after this one is stored
                await saisonTasks[^1];
            }

            // The continuation runs whether or not the tasks faulted; RefreshDatabase catches and
            // logs its own import errors.
            await Task.WhenAll(saisonTasks).ContinueWith(x => UpdateFinished?.Invoke(this, EventArgs.Empty));

            _logger?.LogInformation("UpdateService beendet");
        }

        private bool IsSaisonComplete(Saison saison)
        {
            var maxSpieltagNr = BundesligaHelper.GetMaxSpielttagNrOfSaison(saison);
            // Integer division compares the games per club to the highest matchday: 306 games and
            // 18 clubs give 306 / 18 = 17, and 17 times 2 is 34. An empty SaisonVereine throws
            // DivideByZeroException.
            if (saison.Spiele.Count / saison.SaisonVereine.Count * 2 == maxSpieltagNr)
            {
                // A "-" in either score marks a match without a final result.
                return !saison.Spiele.Any(spiel => spiel.HeimTore.IndexOf("-") >= 0 || spiel.GastTore.IndexOf("-") >= 0);
            }

            return false;
        }

        private async Task RefreshDatabase(Saison saison)
        {
            // Any existing season for this year is deleted first. Its text is captured before the
            // delete so it can still be logged afterwards.
            await Task.Run(async () =>
            {
                var s = await _saisonRepository.GetSaisonByEndYear(saison.EndYear);
                if (s is not null)
                {
                    var txt = s.ToString();
                    var noOfDel = await _saisonRepository.Delete(s.Id);
                    _logger?.LogInformation(noOfDel > 0 ? txt + " gelöscht" : txt + " nicht gelöscht");
                }
            }).ContinueWith(async prev =>
            {
                // The async continuation yields a nested task, and Unwrap makes RefreshDatabase
                // finish only when the Add and its logging are done.
                var noOfAdd = 0;
                try
                {
                    // Awaiting the delete task rethrows its failure. A failed delete therefore
                    // skips the Add and is logged below instead of propagating.
                    await prev;
                    noOfAdd = await _saisonRepository.Add(saison);
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, $"Fehler beim Datenbank-Import der Saison '{saison}'");
                }

                // After any failure noOfAdd stays 0, so the log reports the season as not added.
                _logger?.LogInformation(noOfAdd > 0 ? $"{saison} hinzugefügt" : $"{saison} nicht hinzugefügt");
            }, TaskContinuationOptions.AttachedToParent).Unwrap();
        }
    }
}
