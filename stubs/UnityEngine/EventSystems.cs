// Stands in for Unity's UnityEngine.EventSystems: UIBehaviour and EventSystem.current (made when first asked for; nothing is hit-tested or
// selected).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;

        public static EventSystem current
        {
            get
            {
                if (currentSystem == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    currentSystem = go.AddComponent<EventSystem>();
                }
                return currentSystem;
            }
        }

        public int pixelDragThreshold { get; set; } = 10;
        public GameObject currentSelectedGameObject => null;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
