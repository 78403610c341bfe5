// Stand-in for UnityEngine.ScriptableObject: CreateInstance fills serialized fields and runs Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal bool _awoken;

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineLoop.FillSerialized(so);
            EngineLoop.Added(so);
            return so;
        }
    }
}
