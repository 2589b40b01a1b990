namespace PelraRix.Common
{
    public enum AppStatus
    {
        Trail,
        LocalRegistered
    }
}
