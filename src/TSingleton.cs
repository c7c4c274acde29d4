/*
 * Plain (non-component) singleton: the first use of instance creates it.
 */
public class TSingleton<T> where T : class, new()
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
