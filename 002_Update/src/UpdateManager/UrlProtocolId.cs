namespace UpdateManager
{
    /// <summary>
    /// The position of each piece of the command line "&lt;zip url&gt;&lt;name&gt;&lt;author&gt;&lt;true|false&gt;"
    /// once split on '&lt;'; position 0 is the program's own part.
    /// </summary>
    public enum UrlProtocolId
    {
        Program,
        Url,
        Name,
        Author,
        AutoUpdate
    }
}
