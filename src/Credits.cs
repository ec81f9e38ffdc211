using UnityEngine;

/// <summary>
/// The end-credits roll: the entries pass one line each at Speed lines a second, and once the last
/// has passed every end listener is called.
/// </summary>
public class Credits : MonoBehaviour
{
    public delegate void CreditsEnded(Credits credits);

    [System.Serializable]
    public class Credit
    {
        public CreditType type;
        public string text;
    }

    public Credit[] Entries;
    public float Speed = 2f;
    public CreditsEnded endListeners;

    private static Credits _instance;
    private float _rolled = -1;
    private int _shown;

    void Awake()
    {
        _instance = this;
    }

    public static Credits getInstance()
    {
        return _instance;
    }

    public void beginCredits()
    {
        _rolled = 0;
        _shown = 0;
    }

    void Update()
    {
        // Below zero the roll is not running.
        if (_rolled < 0)
        {
            return;
        }
        _rolled += Speed * Time.deltaTime;
        while (_shown < Entries.Length && _shown < _rolled)
        {
            Credit credit = Entries[_shown++];
            if (credit.type != CreditType.EmptySpace)
            {
                print("[credits] " + credit.type + ": " + credit.text);
            }
        }
        if (_rolled >= Entries.Length)
        {
            _rolled = -1;
            if (endListeners != null)
            {
                endListeners(this);
            }
        }
    }
}
