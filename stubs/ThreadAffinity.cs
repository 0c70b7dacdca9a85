// Stand-in for the console runtime's Thread.SetProcessorAffinity, which desktop .NET does not have.
// Threads here are placed by the operating system, so the request is accepted and nothing changes.
namespace System.Threading
{
    public static class ThreadAffinity
    {
        public static void SetProcessorAffinity(this Thread thread, int[] hardwareThreads)
        {
        }
    }
}
