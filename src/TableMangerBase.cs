namespace Game.Base
{
    /// <summary>
    /// Base of a table manager that is reached through Sington&lt;T&gt;.
    /// </summary>
    public class TableMangerBase<T>
    {
    }
}
