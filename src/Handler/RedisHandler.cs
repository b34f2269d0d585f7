namespace HAServerUi.Handler
{
    /// <summary>
    /// HAServer holds a field of this type and never calls it, so it has no members.
    /// </summary>
    public class RedisHandler
    {
    }
}
