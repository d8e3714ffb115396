namespace CandyWar
{
    /// <summary>
    /// A popup: it grows from half its size as it fades in, and shrinks as it fades out.
    /// </summary>
    public class SettingAnimationController : BaseAnimationController
    {
        public SettingAnimationController()
        {
            _outScale = 0.5f;
        }
    }
}
