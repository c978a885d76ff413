// Stand-in of Unity's Behaviour (no engine here): the enabled flag; the OnEnable/OnDisable it
// triggers are run by this folder's Engine.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (gameObject != null)
                    Engine.RefreshActivation(gameObject);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject != null && gameObject.activeInHierarchy && !destroyed; }
        }
    }
}
