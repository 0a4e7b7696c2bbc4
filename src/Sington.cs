namespace Game.Base
{
    /// <summary>
    /// One instance of T, made on first use.
    /// </summary>
    public class Sington<T> where T : new()
    {
        private static T m_cInstance;

        public static T GetInstance()
        {
            if (m_cInstance == null)
            {
                m_cInstance = new T();
            }
            return m_cInstance;
        }
    }
}
