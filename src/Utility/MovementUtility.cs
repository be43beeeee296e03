namespace Utility
{
    public static class MovementUtility
    {
        /// <summary>
        /// Result of one tick of a movement or a condition.
        /// </summary>
        public enum State
        {
            Success,
            Failure,
            Running
        }
    }
}
