/// <summary>
/// One lazily made instance of T, shared by everything that asks for it.
/// </summary>
public class SimpleSingleton<T> where T : new()
{
    private static T m_Instance;

    public static T instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
            }
            return m_Instance;
        }
    }
}
