// Stand-in for the Facebook SDK (Facebook.Unity): initialising only sets a flag.
namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
