using SimpleJSON;

namespace Game.Base
{
    /// <summary>
    /// One row of a table, filled from its JSON object.
    /// </summary>
    public abstract class TableBase
    {
        public abstract void Create(JSONNode dat);
    }
}
