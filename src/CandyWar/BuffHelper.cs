using UnityEngine;

namespace CandyWar
{
    public class BuffHelper : UnitySingleton<BuffHelper>
    {
        /// <summary>
        /// Adds a buff of type T to the target and starts it with the parameter.
        /// </summary>
        public T Attach<T>(GameObject target, BaseBuffParameter parameter) where T : BaseBuff
        {
            var buff = target.AddComponent<T>();
            buff.Init(parameter);
            return buff;
        }
    }
}
