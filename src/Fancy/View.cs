namespace Fancy
{
    /// <summary>
    /// Android's View visibility values, under the names the ad classes use.
    /// </summary>
    public static class View
    {
        public const int Visible = AndroidConstants.VIEW_VISIBLE;
        public const int Gone = AndroidConstants.VIEW_GONE;
    }
}
