namespace PelraRix.Common
{
    public class AppManagerResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public AppStatus Status { get; set; }
    }
}
