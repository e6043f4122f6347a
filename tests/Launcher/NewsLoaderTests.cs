/*
 * Tests news parsing and loading. Items without a title or summary are dropped, titles are
 * shortened, non-web links are cleared, and only the newest twenty remain, newest first. Loading
 * uses the cache file and falls back to the bundled file when the cache cannot be parsed.
 */
using System.Text.Json;
using Accounts;
using App;
using SolvaTia.Launcher.Models;

namespace SolvaTia.Tests.Launcher;

public sealed class NewsLoaderTests
{
    /// <summary>
    /// Serializes the items under an "items" property, the feed shape the parser reads.
    /// </summary>
    private static byte[] Feed(params object[] items) => JsonSerializer.SerializeToUtf8Bytes(new { items });

    private static object Item(int day, string title = "Title", string summary = "Summary", string url = "") =>
        new { date = new DateTimeOffset(2026, 1, day, 0, 0, 0, TimeSpan.Zero), title, summary, url };

    [Fact]
    public void ParsingKeepsTheNewestTwentyUsableItemsCleaned()
    {
        // 23 items in all: days 1 to 20, plus day 25 with a 130-character title and a script link,
        // day 30 with an empty summary and day 31 with a blank title.
        object[] items =
        [
            .. Enumerable.Range(1, 20).Select(day => Item(day)),
            Item(25, title: new string('t', 130), url: "javascript:alert(1)"),
            Item(30, summary: ""),
            Item(31, title: " ")
        ];

        IReadOnlyList<NewsItem> news = NewsLoader.ParseNews(Feed(items));

        // Days 30 and 31 are dropped for their missing text, which leaves 21. Keeping the newest
        // twenty puts day 25 first, with its title cut to 120 characters and its link emptied, and
        // drops day 1.
        Assert.Equal(20, news.Count);
        Assert.Equal(new string('t', 120), news[0].Title);
        Assert.Equal(string.Empty, news[0].Url);
        Assert.Equal(20, news[1].Date.Day);
        Assert.Equal(2, news[^1].Date.Day);
    }

    [Fact]
    public async Task LoadingPrefersTheCacheToTheFallbackFile()
    {
        NewsLoader loader = new(new HttpClient(new CountingHandler()), new RotatingFileLogger(AppPaths.LogDirectory));
        Directory.CreateDirectory(AppPaths.CacheDirectory);
        File.WriteAllBytes(AppPaths.NewsCachePath, Feed(Item(1, title: "cached")));
        File.WriteAllBytes(AppPaths.FallbackNewsPath, Feed(Item(2, title: "fallback")));
        try
        {
            Assert.Equal("cached", Assert.Single(await loader.LoadNewsAsync(string.Empty, CancellationToken.None)).Title);

            // Corrupting the cache must not cause an error: the next load returns the fallback
            // item.
            File.WriteAllText(AppPaths.NewsCachePath, "{ not json");

            Assert.Equal("fallback", Assert.Single(await loader.LoadNewsAsync(string.Empty, CancellationToken.None)).Title);
        }
        finally
        {
            // These are the real application paths, so both files are removed even if an assertion
            // fails.
            File.Delete(AppPaths.NewsCachePath);
            File.Delete(AppPaths.FallbackNewsPath);
        }
    }
}
