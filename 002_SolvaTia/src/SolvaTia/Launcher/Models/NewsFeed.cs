/*
 * Models a JSON news feed whose "items" array becomes a list of NewsItem entries, each holding
 * category, date, title, summary, image and link strings.
 */
using System.Text.Json.Serialization;

namespace SolvaTia.Launcher.Models;

internal sealed class NewsFeed
{
    [JsonPropertyName("items")]
    public List<NewsItem> Items { get; set; } = new();
}

public sealed class NewsItem
{
    [JsonPropertyName("category")]
    public string Category { get; set; } = "Announcement";

    /// <summary>
    /// An item with no "date" key keeps the local time at which it was deserialized; one with no
    /// "category" reads as "Announcement".
    /// </summary>
    [JsonPropertyName("date")]
    public DateTimeOffset Date { get; set; } = DateTimeOffset.Now;

    [JsonPropertyName("title")]
    public string Title { get; set; } = string.Empty;

    [JsonPropertyName("summary")]
    public string Summary { get; set; } = string.Empty;

    [JsonPropertyName("image")]
    public string Image { get; set; } = string.Empty;

    [JsonPropertyName("url")]
    public string Url { get; set; } = string.Empty;
}
