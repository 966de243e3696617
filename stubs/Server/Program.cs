// Replacement server of the BrateFen app (Milan airports MXP and LIN): it stands in for the airport
// middleware (/ols-middleware/...) and the airports' sites that the app calls, answering from the JSON
// files under data/ and from per-user state kept in memory. Point the app at it with
// BRATEFEN_SERVER=<base URL>. Default address http://127.0.0.1:5080; another with --urls.
BrateFen.Server.ReplacementServer.Create(args).Run();
