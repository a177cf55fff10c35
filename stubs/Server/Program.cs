// Stand-in for OpenLigaDB and the news feed: `dotnet run --project stubs/Server -- <port>` serves
// http://127.0.0.1:<port>/api/getmatchdata/bl1/<startYear> and http://127.0.0.1:<port>/news.
using Server;

var port = args.Length > 0 ? int.Parse(args[0]) : 5000;
using var server = StubServer.Start(port);
Console.WriteLine($"Stand-in server on http://127.0.0.1:{port}/ (OPENLIGADB_URL=http://127.0.0.1:{port}/api, BUNDESLIGA_NEWS_URL=http://127.0.0.1:{port}/news)");
await Task.Delay(Timeout.Infinite);
