using UnityEngine;

/// <summary>
/// A panel on the UIManager stack; each panel overrides what it does as it enters, is paused,
/// resumes and exits.
/// </summary>
public class BasePanel : MonoBehaviour
{
    public virtual void onEnter() { }

    public virtual void onPause() { }

    public virtual void onResume() { }

    public virtual void onExit() { }
}
