using UnityEngine;

namespace GameSystem
{
    public partial class SystemInterface
    {
        /// <summary>
        /// Hands out the manager kept from an earlier scene under this name; the first scene that
        /// asks makes it from the prefab and keeps it across scene loads.
        /// </summary>
        private void AddManager<T>(string name, T prefab, out T manager) where T : Component
        {
            GameObject kept = GameObject.Find(name);
            if (kept == null)
            {
                kept = Instantiate(prefab.gameObject);
                kept.name = name;
                DontDestroyOnLoad(kept);
            }
            manager = kept.GetComponent<T>();
        }
    }
}
