/*
 * Implements a press-Escape-twice-to-quit guard: the first Escape release shows a localized
 * confirmation popup, and a second release within about 120 frames cancels local notifications and
 * quits.
 */
using LIB_SA;
using SA.Common.Pattern;
using UnityEngine;

public class ExitController : Singleton_Normal<ExitController>
{
	private bool _isInstanced;

	private int escapeTimes;

	private void Awake()
	{
		escapeTimes = 0;
		Object.DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		// Nothing happens until init has been called.
		if (!_isInstanced)
		{
			return;
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			escapeTimes++;
			if (escapeTimes == 1)
			{
				string message = ((Application.systemLanguage != SystemLanguage.ChineseSimplified) ? ((Application.systemLanguage != SystemLanguage.ChineseTraditional) ? ((Application.systemLanguage != SystemLanguage.Japanese) ? ((Application.systemLanguage != SystemLanguage.Russian) ? ((Application.systemLanguage != SystemLanguage.Portuguese) ? "Press again to EXIT" : "Tem certeza de que quer sair do jogo") : "Вы действительно хотите выйти из игры") : "本当に閉じるませんか") : "確認要退出嗎") : "确认要退出么");
				UM_NotificationController.Instance.ShowNotificationPoup(string.Empty, message);
			}
			if (escapeTimes > 1)
			{
				UM_NotificationController.Instance.CancelAllLocalNotifications();
				Application.Quit();
			}
		}
		// Once armed, the counter doubles as a frame timer: the first press leaves it at 2, so
		// that same frame cannot also quit.
		if (escapeTimes > 0)
		{
			escapeTimes++;
		}
		if (escapeTimes > 120)
		{
			escapeTimes = 0;
		}
	}

	public void init()
	{
		_isInstanced = true;
	}
}
