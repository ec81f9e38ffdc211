using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// The panel stack: a pushed panel enters over the paused one below it, and popping it resumes that
/// one. Panels are found in the scene by their UIPanelType name.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private Stack<BasePanel> _panelStack = new Stack<BasePanel>();

    public void pushPanel(UIPanelType panelType)
    {
        if (_panelStack.Count > 0)
        {
            _panelStack.Peek().onPause();
        }
        BasePanel panel = GameObject.Find(panelType.ToString()).GetComponent<BasePanel>();
        panel.onEnter();
        _panelStack.Push(panel);
    }

    public void popPanel()
    {
        if (_panelStack.Count == 0)
        {
            return;
        }
        _panelStack.Pop().onExit();
        if (_panelStack.Count > 0)
        {
            _panelStack.Peek().onResume();
        }
    }
}
