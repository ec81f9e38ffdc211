/*
 * Wraps a GameObject so its own active flag, activeSelf rather than hierarchy state, reads and
 * writes as a property.
 */
namespace PrefabEvolution
{
    public class GameObjectWrapper
    {
        public UnityEngine.GameObject target;

        public GameObjectWrapper(UnityEngine.GameObject target)
        {
            this.target = target;
        }

        public bool m_IsActive
        {
            get { return target.activeSelf; }
            set { target.SetActive(value); }
        }
    }
}
