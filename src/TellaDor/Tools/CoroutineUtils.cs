namespace TellaDor.Tools
{
    // Values for the float coroutines of ICoroutineService: the time to wait.
    public static class CoroutineUtils
    {
        public static float WaitForSeconds(float seconds)
        {
            return seconds;
        }

        public static float WaitForTheNextFrame()
        {
            return 0f;
        }
    }
}
