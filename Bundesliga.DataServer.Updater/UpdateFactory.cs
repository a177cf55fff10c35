/*
 * Builds a Saison object graph from OpenLigaDB match data for one season. Load downloads the match
 * list for a season end year and caches it in SaisonSpiele. GetSaison must run afterwards for the
 * same year, since it reads that cache entry. GetSaison reuses the stored season from the
 * repository when one exists, rebuilds its matchdays and games from the cached matches, and
 * derives the season's clubs from matchday 1.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Infrastructure;
using Bundesliga.Interfaces.Services;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Microsoft.Extensions.Logging;
using Bundesliga.Interfaces.Repositories;
using Bundesliga.Interfaces.Domain.OpenLigaDb;

namespace Bundesliga.DataServer.Updater
{
    public class UpdateFactory : IUpdateFactory
    {
        private readonly ISaisonRepository _saisonRepository;
        private readonly IVereinRepository _vereinRepository;
        private readonly ILogger<UpdateFactory> _logger;

        /// <summary>
        /// Deserialized matches keyed by season end year; Load overwrites any existing entry for
        /// the same year.
        /// </summary>
        public ConcurrentDictionary<int, List<Match>> SaisonSpiele { get; private set; }

        public UpdateFactory(ISaisonRepository saisonRepository, IVereinRepository vereinRepository, ILogger<UpdateFactory> logger = null)
        {
            _saisonRepository = saisonRepository;
            _vereinRepository = vereinRepository;
            _logger = logger;
            SaisonSpiele = new ConcurrentDictionary<int, List<Match>>();
        }

        public void Load(string url, int saisonEndyear)
        {
            using (var w = new WebClient())
            {
                _logger?.LogInformation($"Lade URL {url}");
                // The bytes are decoded with the platform default encoding, not with an encoding
                // taken from the response.
                var json = Encoding.Default.GetString(w.DownloadData(url));
                _logger?.LogInformation("URL geladen");
                SaisonSpiele[saisonEndyear] = JsonConvert.DeserializeObject<List<Match>>(json, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                _logger?.LogInformation("SaisonSpiele serialisiert");
            }
        }

        public async Task<Saison> GetSaison(int saisonEndYear)
        {
            var saison = new Saison { EndYear = saisonEndYear };

            try
            {
                // If Load has not filled this year, this throws KeyNotFoundException, which the
                // catch logs and rethrows. Matches are grouped per matchday by GroupID.
                var spieltagLookup = SaisonSpiele[saisonEndYear].ToLookup(spiel => spiel.Group.GroupID);
                var s = await _saisonRepository.GetSaisonByEndYear(saisonEndYear);

                // An existing season keeps its identity, but its collections are emptied so the
                // rebuild below does not add duplicates.
                if (s != null)
                {
                    saison = s;
                    saison.SaisonVereine.Clear();
                    saison.Spieltage.Clear();
                    saison.Spiele.Clear();
                }

                var vereine = await _vereinRepository.GetAll();
                // ToDictionary throws if two clubs share an Id.
                var vereinsMap = vereine.ToDictionary(x => x.Id, y => y);

                foreach (var spieltagSpiele in spieltagLookup)
                {
                    // The matchday number is the text before the first '.' in GroupName, so "12.
                    // Spieltag" gives 12; a name without a leading number makes Int32.Parse throw.
                    // The matchday date is its earliest kickoff.
                    var spieltag = new Spieltag(saison, new List<Spiel>(), Int32.Parse(spieltagSpiele.First().Group.GroupName.Split('.')[0]), spieltagSpiele.Min(spiel => spiel.MatchDateTime));
                    saison.Spieltage.Add(spieltag);

                    // OpenLigaDB team ids are translated to club ids through VereinsMap.Mapping.
                    // An unknown id in either lookup throws KeyNotFoundException.
                    foreach (var spiel in spieltagSpiele.Select(s => new Spiel(saison, spieltag, vereinsMap[VereinsMap.Mapping[s.Team1.TeamId]], vereinsMap[VereinsMap.Mapping[s.Team2.TeamId]], GetResult(s).Item1, GetResult(s).Item2)))
                    {
                        saison.Spiele.Add(spiel);
                        spieltag.Spiele.Add(spiel);
                    }
                }

                // Only matchday 1 is used to list the clubs: 9 games there yield 9 home and 9 away
                // entries, 18 in all.
                var spieleErsterSpieltag = saison.Spieltage.Where(spieltag => spieltag.Nummer == 1).SelectMany(s => s.Spiele);
                saison.SaisonVereine = spieleErsterSpieltag.Select(x => new SaisonVereine()
                {
                    SaisonId = saison.Id,
                    Saison = saison,
                    Verein = x.HeimVereinEntity,
                    VereinId = x.HeimVereinEntity.Id
                }).Concat(spieleErsterSpieltag.Select(x => new SaisonVereine()
                {
                    SaisonId = saison.Id,
                    Verein = x.GastVereinEntity,
                    VereinId = x.GastVereinEntity.Id
                })).ToList();

                Console.WriteLine($"Saison {saison} mit Id {saison.Id} bearbeitet");
            }
            catch (Exception e)
            {
                _logger?.LogError(e, e.Message);
                throw;
            }

            return saison;
        }

        private Tuple<string, string> GetResult(Match match)
        {
            // SingleOrDefault throws if a match carries more than one result named Endergebnis.
            var endergebnis = match.MatchResults.SingleOrDefault(m => m.ResultName == "Endergebnis");

            // A score is reported only for a final result of a match that kicked off before the
            // local current time. Otherwise both sides get "-", which
            // UpdateService.IsSaisonComplete treats as unfinished.
            return endergebnis is not null && match.MatchDateTime < DateTime.Now
                ? new Tuple<string, string>(endergebnis.PointsTeam1.ToString(), endergebnis.PointsTeam2.ToString())
                : new Tuple<string, string>("-", "-");
        }
    }
}
