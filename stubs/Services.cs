// Stand-ins for the store, ad and game-service managers (not rebuilt): the store answers unpaid,
// the ads print what would show, and the game service keeps its boards on this machine.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class BillingServerManager : Singleton<BillingServerManager>
{
    // Only a test's own call may add a product here.
    public readonly HashSet<string> ownedProducts = new HashSet<string>();
    Action<string, bool> _purchaseResult;
    Action<bool> _restoreResult;
    bool _isInit;

    public bool IsWorking => _isInit && Application.internetReachability != NetworkReachability.NotReachable;

    public void init(Action<bool> onInit)
    {
        _isInit = true;
        onInit?.Invoke(IsWorking);
    }

    public bool IsProductPurchased(string id) => ownedProducts.Contains(id);

    // Each callback answers once.
    public void addPurchaseResulCalFun(Action<string, bool> callback) => _purchaseResult = callback;
    public void addRestoreResulCalFun(Action<bool> callback) => _restoreResult = callback;

    public void Buy(string id)
    {
        print($"[store] buy {id}: not paid");
        Action<string, bool> callback = _purchaseResult;
        _purchaseResult = null;
        callback?.Invoke(id, false);
    }

    public void RestorePurchases()
    {
        print($"[store] restore: {ownedProducts.Count} owned");
        Action<bool> callback = _restoreResult;
        _restoreResult = null;
        callback?.Invoke(true);
    }
}

public class AdServerManager : Singleton<AdServerManager>
{
    bool _isInit;

    public void init() => _isInit = true;

    public void ShowAd_Normal() => print("[ad] normal ad");

    public bool isRewardAdReady() => _isInit;

    public void ShowAd_Reward(Action<bool> onEnd) => print("[ad] reward ad");
}

public class GameServerManager : Singleton<GameServerManager>
{
    readonly Dictionary<string, int> _boards = new Dictionary<string, int>();

    public bool IsWorking { get; private set; }

    // Signs in on this machine, which fails while the network is unreachable.
    public void OpenServer(Action<bool> callback)
    {
        IsWorking = Application.internetReachability != NetworkReachability.NotReachable;
        print($"[game service] sign-in {(IsWorking ? "succeeded" : "failed")}");
        callback(IsWorking);
    }

    public void SubmitScore(string board, int score)
    {
        _boards[board] = Math.Max(score, _boards.TryGetValue(board, out int best) ? best : score);
        print($"[game service] {board} <- {score}");
    }

    public void ShowAllLeaderBoards()
    {
        foreach (var board in _boards) print($"[leaderboard] {board.Key}: {board.Value}");
    }
}
