// Stand-in for the maker's shared library, server address switch (ServerExamination): a small working replacement written from its callers.
using System;
using System.IO;

public static class ServerExamination
{
    // Environment variable that points the game at another server (a base URL).
    private const string EnvironmentVariable = "ESCAPE_SERVER_URL";

    /// <summary>
    /// Base URL of the game's server, ending with '/'. From ESCAPE_SERVER_URL when set, else the
    /// file:// URL of ServerData/usemono2 beside the program (the code's own folder name, which
    /// NGUIActPackage removes to reach the server's root). Read on every access.
    /// </summary>
    public static string BaseURL
    {
        get
        {
            string url = Environment.GetEnvironmentVariable(EnvironmentVariable);
            if (string.IsNullOrEmpty(url))
                url = "file://" + Path.Combine(AppContext.BaseDirectory, "ServerData", "usemono2");
            if (!url.EndsWith("/"))
                url += "/";
            return url;
        }
    }
}
