// Stand-in for Stan's Assets: the scene singletons and the notification popup, which prints
// instead of showing.
using UnityEngine;

namespace SA.Common.Pattern
{
    // The one instance of T in the scene, made when none is there.
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                return _instance;
            }
        }
    }
}

namespace LIB_SA
{
    public class Singleton_Normal<T> : SA.Common.Pattern.Singleton<T> where T : MonoBehaviour, new() { }
}

namespace PathologicalGames { }

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
    public void ShowNotificationPoup(string title, string message) => print($"[popup] {title}{(title.Length > 0 ? ": " : "")}{message}");

    public void CancelAllLocalNotifications() => print("[notifications] all local notifications cancelled");
}
