namespace PelraRix.Model
{
    public class JunkFile
    {
        public JunkFile(string filePath, long fileLength)
        {
            FilePath = filePath;
            FileLength = fileLength;
        }

        public string FilePath { get; set; }
        public long FileLength { get; set; }
    }
}
