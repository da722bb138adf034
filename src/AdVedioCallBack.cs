/*
 * Holds one success and one failure action for the next ad result and runs the matching one when
 * handleResult receives "1" or another integer.
 */
using System;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
		private Action callback;

		private Action callbackFail;

		public static int isvideo;

		private static AdVedioCallBack mInstance;


		public static AdVedioCallBack Instance
		{
				get
				{
						return mInstance;
				}
		}

		private void Awake()
		{ 
				Debug.Log("+++AdVedioCallBack Awake: ");
				mInstance = this;
				UnityEngine.Object.DontDestroyOnLoad(base.gameObject); 
		}

		public void handleResult(string result)
		{
				Debug.Log("+++AdVedioCallBack handleResult: " + result);
				if (!string.IsNullOrEmpty(result))
				{
						// int.Parse throws on text that is not numeric.
						int res=int.Parse(result);
						if (res == 1)
						{
								Debug.Log("+++AdVedioCallBack");
								if (callback != null)
								{
										// The handler is cleared before it runs, so a repeated
										// result cannot fire it twice, and a new handler set from
										// inside it is kept.
										Action done = callback;
										callback = null;
										done();
								}
						}else{
								Debug.Log("+++AdVedioFail");
								if (callbackFail != null)
								{
										Action failed = callbackFail;
										callbackFail = null;
										failed();
								}
						}
				}
		}

		public void SetCallback(Action action)
		{
				this.callback = action;
		}

		public void SetFailCallback(Action action)
		{
				callbackFail = action;
		}
}
