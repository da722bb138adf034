// Stand-in for SwiftSDK, the native ad and payment SDK bridge (no device here). Each call is logged and answered a
// frame later, as the native side does, by SendMessage("handleResult", ...) to the callback object named by the
// game: a video to "AdVedioCallBack" with "1" (watched); a charge to "PayCallback" with "0" (not paid). Only a
// test may set testAnswerPaid, which makes a charge answer "1,<id>" and remembers the id for doRestore.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SwiftSDK
{
	public static bool testAnswerPaid;
	static readonly List<string> paid = new List<string>();
	static Runner runner;

	static SwiftSDK() { Host.OnReset += () => { testAnswerPaid = false; paid.Clear(); }; }

	public static void initSdk() { Debug.Log("SwiftSDK.initSdk"); }

	public static void ShowAd(int type)
	{
		Debug.Log("SwiftSDK.ShowAd(" + type + ")");
		Answer("AdVedioCallBack", "1");
	}

	public static void doCharge(string payId)
	{
		Debug.Log("SwiftSDK.doCharge(" + payId + ")");
		Charge(payId);
	}

	public static void doCharge(int position, string payId)
	{
		Debug.Log("SwiftSDK.doCharge(" + position + ", " + payId + ")");
		Charge(payId);
	}

	// Answers once for every purchase the store holds for this player; "0" when there is none.
	public static void doRestore()
	{
		Debug.Log("SwiftSDK.doRestore");
		if (paid.Count == 0) Answer("PayCallback", "0");
		foreach (string id in paid) Answer("PayCallback", "1," + id);
	}

	static void Charge(string payId)
	{
		if (!testAnswerPaid) { Answer("PayCallback", "0"); return; }
		if (!paid.Contains(payId)) paid.Add(payId);
		Answer("PayCallback", "1," + payId);
	}

	static void Answer(string objectName, string result)
	{
		if (runner == null)
		{
			var go = new GameObject("[SwiftSDK]");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.StartCoroutine(AnswerNextFrame(objectName, result, Time.frameCount));
	}

	static IEnumerator AnswerNextFrame(string objectName, string result, int askedInFrame)
	{
		while (Time.frameCount <= askedInFrame) yield return null;
		GameObject receiver = GameObject.Find(objectName);
		if (receiver == null) { Debug.Log("SwiftSDK: no " + objectName + " object for the answer " + result); yield break; }
		receiver.SendMessage("handleResult", result);
	}

	class Runner : MonoBehaviour
	{
	}
}
