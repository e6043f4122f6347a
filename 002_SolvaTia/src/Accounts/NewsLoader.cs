/*
 * Produces the news list shown to the user by trying sources in order: a download from the given
 * endpoint, the cache file, a fallback file on disk, an embedded resource, and finally one
 * built-in item, so the returned list is never empty. Each source's bytes go through ParseNews,
 * and a source counts only if at least one item survives parsing. A download that yields items is
 * also written to the cache path for later offline loads. Failures of the listed kinds are logged
 * and lead to the next source; cancellation by the caller and other exception types propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using App;
using SolvaTia.Launcher.Infrastructure;
using SolvaTia.Launcher.Models;

namespace Accounts;

internal sealed class NewsLoader
{
    private readonly HttpClient httpClient;
    private readonly RotatingFileLogger logger;
    private const string FallbackNewsResourceName = "SolvaTia.Launcher.Assets.News.fallback-news.json";

    public NewsLoader(HttpClient client, RotatingFileLogger fileLogger)
    {
        httpClient = client;
        logger = fileLogger;
    }

    /// <summary>
    /// Case-insensitive set of the six category names that ParseNews keeps; a match in any casing
    /// is kept as written. The first entry is also the default category for unmatched items and for
    /// the built-in item.
    /// </summary>
    private static readonly HashSet<string> AllowedCategories = new(StringComparer.OrdinalIgnoreCase)
    {
        Resources.StringTable.Resource416(), Resources.StringTable.Resource417(), Resources.StringTable.Resource418(), Resources.StringTable.Resource419(), Resources.StringTable.Resource420(), Resources.StringTable.Resource421()
    };

    /// <summary>
    /// Returns on the first source that yields items; an endpoint that fails TryParseWebUri skips
    /// the network step entirely rather than throwing.
    /// </summary>
    internal async Task<IReadOnlyList<NewsItem>> LoadNewsAsync(string endpoint, CancellationToken cancellationToken)
    {
        if (ResourceValidator.TryParseWebUri(endpoint, out Uri? uri) && uri is not null)
        {
            try
            {
                byte[] bytes = await httpClient.GetByteArrayAsync(uri, cancellationToken).ConfigureAwait(false);
                IReadOnlyList<NewsItem> items = ParseNews(bytes);
                // An empty result, such as a feed whose items all lack a title or summary, neither
                // returns nor overwrites the cache, so an older cached feed stays available below.
                if (items.Count > 0)
                {
                    DiagnosticsReporter.Report(Resources.StringTable.Resource649(), AppPaths.NewsCachePath, Resources.StringTable.Resource845(), Resources.StringTable.Resource846(), null);
                    // The raw bytes are cached, not the cleaned items, so the cache is parsed
                    // again with the same rules on the next load. A failed write still shows the
                    // fresh items.
                    try
                    {
                        await File.WriteAllBytesAsync(AppPaths.NewsCachePath, bytes, cancellationToken).ConfigureAwait(false);
                    }
                    catch (IOException ex)
                    {
                        logger.LogTrace(Resources.StringTable.Resource847(), Resources.StringTable.Resource850(), new FilePathError<string, string>(AppPaths.NewsCachePath, ex.Message));
                    }
                    logger.Log(Resources.StringTable.Resource847(), Resources.StringTable.Resource848(), new CountLogValue<int>(items.Count));
                    return items;
                }
            }
            // The client's own timeout cancels without the caller's token; it falls back like any
            // other failed download.
            catch (Exception ex) when (ex is HttpRequestException or JsonException or InvalidDataException or IOException || (ex is TaskCanceledException && !cancellationToken.IsCancellationRequested))
            {
                logger.LogTrace(Resources.StringTable.Resource847(), Resources.StringTable.Resource849(), new MessageLogValue<string>(ex.Message));
            }
        }

        // The cache is read before the fallback file; a missing file, a read or parse error, or
        // zero surviving items moves on to the next path.
        foreach (string path in new[] { AppPaths.NewsCachePath, AppPaths.FallbackNewsPath })
        {
            try
            {
                if (File.Exists(path))
                {
                    byte[] bytes = await File.ReadAllBytesAsync(path, cancellationToken).ConfigureAwait(false);
                    IReadOnlyList<NewsItem> items = ParseNews(bytes);
                    if (items.Count > 0)
                        return items;
                }
            }
            catch (Exception ex) when (ex is JsonException or InvalidDataException or IOException)
            {
                logger.LogTrace(Resources.StringTable.Resource847(), Resources.StringTable.Resource850(), new FilePathError<string, string>(path, ex.Message));
            }
        }

        try
        {
            // The embedded stream is null when no resource of that name exists; it is copied into
            // memory because ParseNews takes a span.
            await using Stream? stream = System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(Resources.StringTable.Resource851());
            if (stream is not null)
            {
                using MemoryStream buffer = new();
                await stream.CopyToAsync(buffer, cancellationToken).ConfigureAwait(false);
                IReadOnlyList<NewsItem> fallback = ParseNews(buffer.ToArray());
                if (fallback.Count > 0)
                    return fallback;
            }
        }
        catch (Exception ex) when (ex is JsonException or InvalidDataException or IOException)
        {
            logger.LogTrace(Resources.StringTable.Resource847(), Resources.StringTable.Resource852(), new MessageLogValue<string>(ex.Message));
        }

        // Last resort when every source failed or was empty, dated now so it sorts as current.
        return new SingleItemList<NewsItem>(new NewsItem
        {
            Category = Resources.StringTable.Resource416(),
            Date = DateTimeOffset.Now,
            Title = Resources.StringTable.Resource853(),
            Summary = Resources.StringTable.Resource854()
        });
    }

    /// <summary>
    /// Deserializes with the source-generated context after removing a UTF-8 byte order mark; a
    /// null result becomes InvalidDataException and JsonException is left to the caller, which is
    /// why both appear in LoadNewsAsync's filters. Items are changed in place: those with a blank
    /// title or summary are dropped, text is cleaned and capped, and non-web Url or Image values
    /// become empty. Example: 25 valid items dated across a month yield the 20 newest, newest
    /// first.
    /// </summary>
    internal static IReadOnlyList<NewsItem> ParseNews(System.ReadOnlySpan<byte> bytes)
    {
        NewsFeed feed = JsonSerializer.Deserialize(ConfigurationLoader.StripUtf8Bom(bytes), LauncherJsonContext.Indented.NewsFeed)
            ?? throw new InvalidDataException(Resources.StringTable.Resource414());

        return feed.Items
            .Where(item => !string.IsNullOrWhiteSpace(item.Title) && !string.IsNullOrWhiteSpace(item.Summary))
            .Select(static item =>
            {
                item.Title = Truncate(item.Title, 120);
                item.Summary = Truncate(item.Summary, 420);
                item.Category = AllowedCategories.Contains(item.Category) ? item.Category : Resources.StringTable.Resource416();
                item.Url = ResourceValidator.TryParseWebUri(item.Url, out _) ? item.Url : string.Empty;
                item.Image = ResourceValidator.TryParseWebUri(item.Image, out _) ? item.Image : string.Empty;
                return item;
            })
            .OrderByDescending(static item => item.Date)
            .Take(20)
            .ToList();
    }

    /// <summary>
    /// Removes every occurrence of one table string, trims, then cuts to maximumLength UTF-16
    /// chars; a 130-character title becomes its first 120.
    /// </summary>
    private static string Truncate(string value, int maximumLength)
    {
        string trimmed = value.Replace(Resources.StringTable.Resource415(), string.Empty).Trim();
        return trimmed.Length <= maximumLength ? trimmed : trimmed[..maximumLength];
    }
}
