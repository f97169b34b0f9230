// The start: plays Unity's part. It touches the bridge as a game's first call does, calls it as a
// game script would, then runs the engine stand-in's frames so that Update and the coroutines run.
using UnityEngine;

Evledex4Unity bridge = Evledex4Unity.Instance;

AdVedioCallBack.Instance.SetCallback(() => Debug.Log("game: video reward given"));
bridge.ShowVideoAd("1");

AdPayCallback.Instance.SetCallback(payStr => Debug.Log("game: purchase granted " + payStr));
bridge.Pay(3, "gems_100");

AdVedioCallBack.Instance.stratPauseTimer();
AdVedioCallBack.Instance.showDelayFull("5");
for (int frame = 0; frame < 80; frame++)
    MonoBehaviour.RunFrame(0.1f);
