namespace UpdateManager
{
    /// <summary>
    /// A file that the update site lists: its path under the program's folder and its MD5.
    /// </summary>
    public class FileInfo
    {
        public string PathFile;
        public string Md5;
    }
}
