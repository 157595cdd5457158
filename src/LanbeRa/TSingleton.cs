namespace LanbeRa
{
    /// <summary>
    /// One lazily created instance per T; X.Instance and TSingleton&lt;X&gt;.Instance give the same object.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = new T();
                return instance;
            }
        }
    }
}
