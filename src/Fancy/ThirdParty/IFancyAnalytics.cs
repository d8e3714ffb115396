/*
 * Analytics contract with Init, level start, finish and fail reporting, and custom events with
 * info.
 */
namespace Fancy.ThirdParty
{
    public interface IFancyAnalytics
    {
        void Init();

        void StartLevel(string level);

        void FinishLevel(string level);

        void FailLevel(string level);

        void CustomEvent(string eventId, string info);
    }
}
