namespace PelraRix.Updater
{
    public enum RemindLaterFormat
    {
        Minutes,
        Hours,
        Days
    }
}
