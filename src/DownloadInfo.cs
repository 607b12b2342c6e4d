/// <summary>
/// Plain data holder with two public integer counters for download progress.
/// </summary>
public class DownloadInfo
{
    public int downloadedCount;
    public int needDownloadResourceCount;
}
