/*
 * Interface with one parameterless method, HandleMonoUpdate, for implementers to supply.
 */
namespace Fancy.Android.ThirdParty
{
    public interface IQuitApp
    {
        void HandleMonoUpdate();
    }
}
